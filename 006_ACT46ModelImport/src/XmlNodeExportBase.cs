/*
 * Abstract export whose subclasses supply a node name and add their output under an XML node at a
 * given level.
 */
namespace ACT46ModelImport
{
    using System;
    using System.Xml;

    public abstract class XmlNodeExportBase : ExportFileBase
    {
        public abstract void AddNode(XmlDocument document, XmlNode node, int level, Object dictObj_ = null);
        public abstract string Name { get; }
    }
}
