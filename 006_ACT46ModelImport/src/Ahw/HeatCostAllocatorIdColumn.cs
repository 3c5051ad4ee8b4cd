/*
 * Describes the optional 5-character field at AhwColumns.HEAT_COST_ALLOCATOR_ID, exported as GA_1.
 * Despite its name it is treated as fixed-width text, not an integer. No numeric check is added
 * here beyond what the fixed-string base class does.
 */
using ACT46ModelImport;

namespace ACT46ModelImport.Ahw
{
    public class HeatCostAllocatorIdColumn : FixedStringСolumnDescriptionImport
    {
        #region Public Constructors

        public HeatCostAllocatorIdColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        #endregion Public Constructors

        #region Public Properties

        public override int Id
        {
            get { return AhwColumns.HEAT_COST_ALLOCATOR_ID; }
        }

        public override int Position
        {
            get { return AhwColumns.HEAT_COST_ALLOCATOR_ID; }
        }

        public override int FieldLength
        {
            get { return 5; }
        }

        public override string ExportFieldName
        {
            get { return "GA_1"; }
        }

        public override string Name
        {
            get { return "HeatCostAllocatorId"; }
        }

        public override bool IsMandatory
        {
            get { return false; }
        }

        #endregion Public Properties
    }
}
