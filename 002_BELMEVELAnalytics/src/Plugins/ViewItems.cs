using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace BELMEVEL.Analytics.Plugins
{
    /// <summary>
    /// The lines an export shows for a control's XMLData: one per element, its name indented by
    /// depth, with its attributes and text. Text that is not XML gives one line per text line.
    /// </summary>
    internal static class ViewItems
    {
        internal static List<string[]> Read(string Xml)
        {
            List<string[]> items = new List<string[]>();
            if (string.IsNullOrWhiteSpace(Xml)) return items;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml("<View>" + Xml + "</View>");
                foreach (XmlElement e in doc.DocumentElement.ChildNodes.OfType<XmlElement>())
                    Add(items, e, 0);
            }
            catch (XmlException)
            {
                items.Clear();
                foreach (string line in Xml.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    items.Add(new[] { string.Empty, line.Trim() });
            }
            return items;
        }

        private static void Add(List<string[]> items, XmlElement e, int depth)
        {
            List<string> details = e.Attributes.Cast<XmlAttribute>().Select(a => a.Name + ": " + a.Value).ToList();
            string text = string.Concat(e.ChildNodes.OfType<XmlText>().Select(t => t.Value)).Trim();
            if (text.Length > 0) details.Add(text);
            items.Add(new[] { new string(' ', depth * 2) + e.Name, string.Join("; ", details) });
            foreach (XmlElement child in e.ChildNodes.OfType<XmlElement>())
                Add(items, child, depth + 1);
        }
    }
}
