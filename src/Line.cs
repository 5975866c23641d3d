/*
 * Holds one timed dialogue entry made of a speaker label, its text, a start time and a length, all
 * readable and writable through plain properties.
 */
namespace Cursed
{
    /// <summary>
    /// Because Line is a struct, an element read from a List is a copy, so change it by assigning a
    /// modified Line back into the list. A default Line has null label and text and zero times.
    /// </summary>
    public struct Line
    {
        private float starttime;
        private float length;
        private string text;
        private string label;

        /// <summary>
        /// Arguments come in the order label, start, length, text, which differs from the field
        /// order.
        /// </summary>
        public Line(string label, float starttime, float length, string text)
        {
            this.label = label;
            this.starttime = starttime;
            this.length = length;
            this.text = text;
        }

        public float StartTime
        {
            get
            {
                return this.starttime;
            }

            set
            {
                this.starttime = value;
            }
        }

        public float Length
        {
            get
            {
                return this.length;
            }

            set
            {
                this.length = value;
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }

            set
            {
                this.text = value;
            }
        }

        public string Label
        {
            get
            {
                return this.label;
            }

            set
            {
                this.label = value;
            }
        }
    }
}
