/*
 * Defines the mandatory CumVolume meter-value column at Id and Position 12. Its dimension string
 * column, DimCumVolume, follows at 13.
 */
namespace ACT46ModelImport.Rep2
{
    public class CumVolumeColumn : MeterValuelColumnDescription
    {
        public CumVolumeColumn(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 12;

        public override int Position => 12;

        /// <summary>
        /// HeaderNameType 1 gives MultiLang entry 44 and 2 a fixed code. Other values keep
        /// "CumVolume".
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "CumVolume";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(44, "Kumul. Volumen");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVolKVal103";
                }
                return result;
            }
        }

        public override string Name => "CumVolume";

        public override bool IsMandatory => true;
    }
}
