using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.Xna.Framework;

namespace SpriteReader
{
    /// <summary>
    /// A property list (the XML plist of a sprite sheet) as a dictionary: a dict is a PList, a
    /// string a String, true and false a Boolean, integer an Int32, real a Single and an array a
    /// List of objects.
    /// </summary>
    public class PList : Dictionary<string, object>
    {
        /// <summary>Reads the file from the game's assets folder.</summary>
        public void Load(string fileName)
        {
            XDocument document;
            using (var stream = TitleContainer.OpenStream(fileName))
                document = XDocument.Load(stream);
            Read(document.Root.Element("dict"));
        }

        void Read(XElement dict)
        {
            var nodes = dict.Elements().ToList();
            for (int i = 0; i + 1 < nodes.Count; i += 2)
                this[nodes[i].Value] = Value(nodes[i + 1]);
        }

        static object Value(XElement node)
        {
            switch (node.Name.LocalName)
            {
                case "dict":
                    var dict = new PList();
                    dict.Read(node);
                    return dict;
                case "array": return node.Elements().Select(Value).ToList();
                case "true": return true;
                case "false": return false;
                case "integer": return int.Parse(node.Value, CultureInfo.InvariantCulture);
                case "real": return float.Parse(node.Value, CultureInfo.InvariantCulture);
                default: return node.Value;
            }
        }
    }
}
