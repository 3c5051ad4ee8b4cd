/*
 * Defines the mandatory string column whose Name and default header are both "DimCumVolume", at Id
 * and Position 13 after CumVolume at 12.
 */
namespace ACT46ModelImport.Rep2
{
    public class DimCumVolumeEnergy : StringСolumnDescription
    {
        public DimCumVolumeEnergy(GlobalColumnOptions globalColumnOptions) : base(globalColumnOptions)
        {
        }

        public override int Id => 13;

        public override int Position => 13;

        /// <summary>
        /// Type 1 reads MultiLang entry 45 and type 2 a fixed code. Other values return
        /// "DimCumVolume", not the class name.
        /// </summary>
        public override string ExportFieldName
        {
            get
            {
                string result = "DimCumVolume";
                if (ColumnOptions.HeaderNameType == 1)
                {
                    result = MultiLang.ml.ml_string(45, "Dim. kumul. Volumen");
                }
                if (ColumnOptions.HeaderNameType == 2)
                {
                    result = "CVolKDim";
                }
                return result;
            }
        }

        public override string Name => "DimCumVolume";

        public override bool IsMandatory => true;
    }
}
