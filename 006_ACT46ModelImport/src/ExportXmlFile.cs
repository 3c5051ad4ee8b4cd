/*
 * Base of the XML export: WriteFile builds one XML document, whose root element "Data" holds the
 * elements of the nodes added by AddNode (communicator, network), and saves it into the stream,
 * which is left open for the caller.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ACT46ModelImport
{
    public abstract class ExportXmlFile : ExportFileBase, IExport
    {
        private const string RootName = "Data";
        private readonly List<XmlNodeExportBase> nodes = new List<XmlNodeExportBase>();

        public abstract string GetFilterString();

        public void AddNode(XmlNodeExportBase node)
        {
            nodes.Add(node);
        }

        public bool IsExportAllowed()
        {
            return nodes.Count > 0;
        }

        public void WriteFile(Stream stream, object dictObj_ = null)
        {
            XmlNodeExportState.Clear();
            XmlDocument document = new XmlDocument();
            document.AppendChild(document.CreateXmlDeclaration("1.0", "utf-8", null));
            XmlNode root = document.CreateElement(RootName);
            document.AppendChild(root);
            foreach (XmlNodeExportBase node in nodes)
            {
                node.AddNode(document, root, 0, dictObj_);
            }
            document.Save(stream);
        }
    }
}
