using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Cursed.gob.mob.kob;

namespace Cursed.gob {
    /// <summary>
    /// The data a gob is made from: what a level file holds and the editor sets, one info per gob.
    /// Fields are the public read/write properties of type float, int, bool, string, Vector2 or
    /// Color; in XML and in the editor a Vector2 is "x y" and a Color "r g b a" (bytes, a optional).
    /// </summary>
    public class GobInfo {
        private static readonly Type[] fieldTypes = { typeof(float), typeof(int), typeof(bool),
            typeof(string), typeof(Vector2), typeof(Color) };

        public GobInfo() {
            Preset = "";
            Label = "";
            Transparency = 1;
            Mask = Color.White;
        }

        public Vector2 Loc { get; set; }

        /// <summary>
        /// Render translation; z stays 0 because draw order comes from the Depth sort.
        /// </summary>
        public Vector3 Loc3 {
            get { return new Vector3(Loc.X, Loc.Y, 0); }
        }

        public float Depth { get; set; }
        public string Preset { get; set; }
        public string Texture { get; set; }
        public string Label { get; set; }
        public bool Triggered { get; set; }
        public float ViewRange { get; set; }
        public float Transparency { get; set; }
        public Color Mask { get; set; }

        public virtual Gob Create(CursedGame game) {
            return new Gob(game, this);
        }

        /// <summary>
        /// Infos hold values and strings (CreditMobInfo's Lines list is only read), so a memberwise
        /// copy shares nothing that changes.
        /// </summary>
        public virtual GobInfo Clone() {
            return (GobInfo)MemberwiseClone();
        }

        /// <summary>
        /// One element named by the info's class, each field an attribute, e.g.
        /// &lt;WallInfo IsShort="False" X="3" Y="-4" Loc="3 -4" Depth="-5" ... /&gt;
        /// </summary>
        public virtual string XML {
            get {
                XElement element = new XElement(GetType().Name);
                foreach (PropertyInfo property in fields()) {
                    object value = property.GetValue(this, null);
                    if (value != null)
                        element.SetAttributeValue(property.Name, text(value));
                }
                return element.ToString() + "\n";
            }
        }

        /// <summary>
        /// Inverse of XML. A level file holds only gob elements: CursedGame loads it without
        /// whitespace nodes, and a comment or any element naming no info class throws.
        /// </summary>
        public static GobInfo CreateGobInfoFromXML(XmlNode node) {
            GobInfo info = Instantiate(node.Name);
            if (info == null)
                throw new XmlException("Not a gob info: " + node.OuterXml);
            foreach (XmlAttribute attribute in node.Attributes)
                info.SetField(attribute.Name, attribute.Value);
            return info;
        }

        /// <summary>
        /// Named templates, a fresh info per call; null for an unknown name.
        /// </summary>
        public static GobInfo getPresetInfo(string name) {
            // A minion is the common demon, the creature a DemonSpawn makes too.
            if (string.Equals(name, "minion", StringComparison.OrdinalIgnoreCase))
                return new DemonInfo();
            return null;
        }

        /// <summary>
        /// A new info of the class named, with or without "Info" and in any case ("wall" gives a
        /// WallInfo); tiles are made at (0,0). Null if no such class.
        /// </summary>
        public static GobInfo Instantiate(string typeName) {
            foreach (Type type in typeof(GobInfo).Assembly.GetTypes()) {
                if (!typeof(GobInfo).IsAssignableFrom(type)
                    || !string.Equals(type.Name, typeName, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(type.Name, typeName + "Info", StringComparison.OrdinalIgnoreCase))
                    continue;
                if (type.GetConstructor(Type.EmptyTypes) != null)
                    return (GobInfo)Activator.CreateInstance(type);
                if (type.GetConstructor(new Type[] { typeof(int), typeof(int) }) != null)
                    return (GobInfo)Activator.CreateInstance(type, 0, 0);
            }
            return null;
        }

        /// <summary>
        /// Sets the field named (case ignored) from its text; an unknown name or a bad value
        /// changes nothing.
        /// </summary>
        public void SetField(string field, string value) {
            foreach (PropertyInfo property in fields()) {
                if (!string.Equals(property.Name, field, StringComparison.OrdinalIgnoreCase))
                    continue;
                object parsed;
                try {
                    parsed = parse(property.PropertyType, value);
                }
                catch (FormatException) { return; }
                catch (OverflowException) { return; }
                catch (IndexOutOfRangeException) { return; }
                property.SetValue(this, parsed, null);
                return;
            }
        }

        private IEnumerable<PropertyInfo> fields() {
            foreach (PropertyInfo property in GetType().GetProperties())
                if (property.CanRead && property.GetSetMethod() != null
                    && Array.IndexOf(fieldTypes, property.PropertyType) >= 0)
                    yield return property;
        }

        private static string text(object value) {
            if (value is Vector2) {
                Vector2 v = (Vector2)value;
                return text(v.X) + " " + text(v.Y);
            }
            if (value is Color) {
                Color c = (Color)value;
                return c.R + " " + c.G + " " + c.B + " " + c.A;
            }
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static object parse(Type type, string text) {
            if (type == typeof(Vector2) || type == typeof(Color)) {
                string[] n = text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (type == typeof(Vector2))
                    return new Vector2(float.Parse(n[0], CultureInfo.InvariantCulture),
                        float.Parse(n[1], CultureInfo.InvariantCulture));
                return new Color(byte.Parse(n[0]), byte.Parse(n[1]), byte.Parse(n[2]),
                    n.Length > 3 ? byte.Parse(n[3]) : (byte)255);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
