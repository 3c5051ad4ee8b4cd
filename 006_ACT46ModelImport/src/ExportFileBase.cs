/*
 * Base of the exporters and of the XML nodes: the loader that delivers the rows (objects whose
 * properties the columns name) and the load type and report id it is initialised with.
 */
using CommonTools;

namespace ACT46ModelImport
{
    public abstract class ExportFileBase : DataTransfer
    {
        public ILoad LoadRowInterface { get; set; }

        public ILoad GetLoadInterface()
        {
            return LoadRowInterface;
        }

        public abstract int LoadType { get; }

        public abstract int ReportId { get; }
    }
}
