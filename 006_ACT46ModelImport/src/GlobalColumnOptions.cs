/*
 * Options shared by all columns of one ColumnsDefinition: which set of header names the columns
 * give as ExportFieldName, whether exported strings are quoted, and the text written for a value
 * that is not defined.
 */
namespace ACT46ModelImport
{
    public class ColumnsOptions
    {
        /// <summary>
        /// Values of HeaderNameType: Name gives the default names (the data property names),
        /// Model the property names of the device package (PLT).
        /// </summary>
        public static class HeaderNameTypes
        {
            public const int Name = 0;
            public const int Model = 3;
        }
    }

    public class GlobalColumnOptions : ColumnsOptions
    {
        /// <summary>
        /// Values of HeaderNameType for the translated and the SAP (OZW) header names
        /// </summary>
        public static class EnumHeaderNameType
        {
            public const int Translated = 1;
            public const int SapExtra = 2;
        }

        public int HeaderNameType { get; set; } = HeaderNameTypes.Name;

        public bool EncloseString { get; set; } = true;

        public bool EscapeDoubleQuotes { get; set; }

        public string ValueForNotDefinedData { get; set; } = TransferDataItem.NotDefinedValue1;
    }

    /// <summary>
    /// Column ids with a rule of their own: a station number may not be given as "*"
    /// </summary>
    public enum Types
    {
        StationNumber = 2
    }
}
