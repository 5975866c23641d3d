/*
 * Defines plain data carriers for control input. ControlInfo is an empty base type, and each
 * subclass holds the state of one kind of control behind getters and setters that only store and
 * return fields. The mouse cursor, mouse trail, direction, attack and text input types carry
 * values. The tilde, space and lunge types carry none, so their type alone tells which input they
 * stand for.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Cursed.input
{
    /// <summary>
    /// This is what is sent along underneath a mob info 
    /// contains information about changing controls like
    /// the direction right now which is applayed to the Mob
    /// </summary>
    public class ControlInfo
    {
        public ControlInfo()
        {
            
        }
    }

    /// <summary>
    /// Holds the cursor position, the clicked, modifier and active flags, and the mouse type. Each
    /// keeps its default value until it is set.
    /// </summary>
    public class MouseCursorInfo : ControlInfo
    {
        private Vector2 mouse;
        private bool clicked;
        private bool modifier;
        private bool active;
        private MouseType type;


        public Vector2 Mouse
        {
            get { return mouse; }
            set { mouse = value; }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public bool Clicked
        {
            get { return clicked; }
            set { clicked = value; }
        }

        public bool Modifier
        {
            get { return modifier; }
            set { modifier = value; }
        }

        public MouseType Type
        {
            get { return type; }
            set { type = value; }
        }
    }

    public class MouseTrailInfo : ControlInfo
    {
        /// <summary>
        /// The trail list is created with the object and exposed only through a getter. Callers
        /// therefore add points to this one list rather than replace it.
        /// </summary>
        private List<Vector2> trail = new List<Vector2>();
        /// <summary>
        /// A new trail starts with type None and Finished false.
        /// </summary>
        private MouseType type = MouseType.None;
        private bool modifier;
        private bool finished = false;

        public List<Vector2> Trail
        {
            get { return trail; }
        }

        public MouseType Type
        {
            get { return type; }
            set { type = value; }
        }

        public bool Modifier
        {
            get { return modifier; }
            set { modifier = value; }
        }

        public bool Finished
        {
            get { return finished; }
            set { finished = value; }
        }
    }

    public class DirectionControlInfo : ControlInfo
    {
        private Vector2 direction;

        public Vector2 Direction
        {
            get { return direction; }
            set { direction = value; }
        }
    }

    public class TildeControlInfo : ControlInfo
    {
        public TildeControlInfo()
        {
            
        }
    }

    public class SpaceControlInfo : ControlInfo
    {
        public SpaceControlInfo()
        {
            
        }
    }

    public class LungeInfo : ControlInfo
    {
        public LungeInfo()
        {
            
        }
    }

    /// <summary>
    /// Holds an attack direction plus a kind from ATTACKTYPE. The constructor sets NORMAL, which is
    /// also the enum's zero value.
    /// </summary>
    public class BasicAttackInfo : ControlInfo
    {
        private Vector2 direction;
        private ATTACKTYPE type;

        public enum ATTACKTYPE
        {
            NORMAL,
            SPIN,
            SLAM
        }

        public BasicAttackInfo()
        {
            type = ATTACKTYPE.NORMAL;
        }

        public Vector2 Direction
        {
            get { return direction; }
            set { direction = value; }
        }

        public ATTACKTYPE Type
        {
            get { return type; }
            set { type = value; }
        }
    }

    /// <summary>
    /// No field has an initializer, so Lines, TextInput and InProgress are null, Active is false
    /// and LineLimit is zero until they are set.
    /// </summary>
    public class TextInputInfo : ControlInfo
    {
        private string textInput;
        private string inProgress;
        private List<string> lines;
        private bool active;
        private int lineLimit;

        public string TextInput
        {
            get { return textInput; }
            set { textInput = value; }
        }

        public string InProgress
        {
            get { return inProgress; }
            set { inProgress = value; }
        }

        public List<string> Lines
        {
            get { return lines; }
            set { lines = value; }
        }

        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        public int LineLimit
        {
            get { return lineLimit; }
            set { lineLimit = value; }
        }
    }
   
}
