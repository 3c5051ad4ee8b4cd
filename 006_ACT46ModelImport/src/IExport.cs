/*
 * Contract for exporters that write to a stream.
 */
using System.IO;

namespace ACT46ModelImport
{
    public interface IExport
    {
        void WriteFile(Stream stream, object dictObj_ = null);
        bool IsExportAllowed();
        string GetFilterString();
    }
}
