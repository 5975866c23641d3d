/*
 * Supplies the scripted dialogue for numbered scenes. getScene maps a scene number to one private
 * builder, and each builder creates a new List of Line values. Every line is spoken by "Warren"
 * and has a start time and a length, and within a scene the lines are timed back to back.
 */
namespace Cursed
{
    using System.Collections.Generic;

    internal class Dialog
    {
        /// <summary>
        /// Scenes 1 to 5; any other number, including 0 or a negative, returns null, so callers
        /// must check before use.
        /// </summary>
        public static List<Line> getScene(int scene)
        {
            // getScene(3) and getScene(5) build lists holding the same four lines.
            switch (scene)
            {
                case 1:
                    return Scene1();
                case 2:
                    return Scene2();
                case 3:
                    return Scene3();
                case 4:
                    return Scene4();
                case 5:
                    return Scene5();
            }

            return null;
        }

        private static List<Line> Scene1()
        {
            // A new list is built on every call, so a caller may change or reorder it without
            // affecting later calls.
            List<Line> lines = new List<Line>();

            // Each start equals the previous line's start plus its length, so the second line here
            // starts at 0.0 + 1.5 = 1.5.
            lines.Add(new Line("Warren", 0.0f, 1.5f, "Wake Up!"));
            lines.Add(new Line("Warren", 1.5f, 1.5f, "Come on Wake Up!"));             
            return lines;
        }

        private static List<Line> Scene2()
        {
            List<Line> lines = new List<Line>();

            lines.Add(new Line("Warren", 0.0f, 1.5f, "Oh good you're alive!"));
            lines.Add(new Line("Warren", 1.5f, 1.5f, "I'm glad to see you are alright..."));
            // This line lasts 3.0 instead of 1.5, which pushes the next start to 3.0 + 3.0 = 6.0.
            lines.Add(new Line("Warren", 3.0f, 3.0f, "Last thing I remember is getting this nasty bump on my head"));
            lines.Add(new Line("Warren", 6.0f, 2.0f, "Some Initiation ceremony, huh?"));
            lines.Add(new Line("Warren", 8.0f, 3.0f, "I'm not sure what happened, but it seems to have affected your ceremony"));
            // This last line starts at 8.0 + 3.0 = 11.0 and lasts 3.0, so the scene ends at 14.0.
            lines.Add(new Line("Warren", 11.0f, 3.0f, "Could you try casting your wood spell?"));
            return lines;
        }

        private static List<Line> Scene3()
        {
            List<Line> lines = new List<Line>();

            lines.Add(new Line("Warren", 0.0f, 1.5f, "Look at that!"));
            lines.Add(new Line("Warren", 1.5f, 1.5f, "I've never see one that powerful..."));
            lines.Add(new Line("Warren", 3.0f, 1.5f, "..Did you hear something?"));
            lines.Add(new Line("Warren", 4.5f, 1.5f, "Come on lets get out of here!"));
            return lines;
        }

        private static List<Line> Scene4()
        {
            List<Line> lines = new List<Line>();

            // With a single line of length 1.5, this scene ends at 1.5.
            lines.Add(new Line("Warren", 0.0f, 1.5f, "Quick, Down the hallway to the left!"));
            return lines;
        }

        private static List<Line> Scene5()
        {
            List<Line> lines = new List<Line>();

            lines.Add(new Line("Warren", 0.0f, 1.5f, "Look at that!"));
            lines.Add(new Line("Warren", 1.5f, 1.5f, "I've never see one that powerful..."));
            lines.Add(new Line("Warren", 3.0f, 1.5f, "..Did you hear something?"));
            lines.Add(new Line("Warren", 4.5f, 1.5f, "Come on lets get out of here!"));
            return lines;
        }
    }
}
