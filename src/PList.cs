/*
 * Reads an XML property list into a dictionary: a dict value becomes a nested PList, and any other
 * value becomes the element's inner text.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

public class PList : Dictionary<string, object>
{
    public PList(string xml)
    {
        XmlDocument doc = new XmlDocument();
        using (XmlReader reader = XmlReader.Create(new StringReader(xml.TrimStart('\uFEFF')), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
        {
            doc.Load(reader);
        }
        XmlElement root = doc.DocumentElement;
        // Accepts either a dict root or the first dict child of the root.
        Parse(root.Name == "dict" ? root : root["dict"]);
    }

    private PList(XmlNode dict)
    {
        Parse(dict);
    }

    private void Parse(XmlNode dict)
    {
        string key = null;
        foreach (XmlNode node in dict.ChildNodes)
        {
            if (node.NodeType != XmlNodeType.Element)
            {
                continue;
            }
            if (node.Name == "key")
            {
                key = node.InnerText;
            }
            else if (key != null)
            {
                // For example, <key>n</key><integer>3</integer> stores the string "3"; a value
                // with no preceding key is skipped, and a repeated key keeps the last value.
                this[key] = node.Name == "dict" ? new PList(node) : (object)node.InnerText;
                key = null;
            }
        }
    }
}
