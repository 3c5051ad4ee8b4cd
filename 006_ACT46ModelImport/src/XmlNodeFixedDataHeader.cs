/*
 * Export node for the "fixeddataheader" element, loaded through the fixed-data report with its
 * single load type. It passes no attribute columns, so its elements carry only child values.
 */
using System;
using CommonTools;
using Act46FormsModel.BusinessObjects;

namespace ACT46ModelImport
{
	public class XmlNodeFixedDataHeader : XmlNodeExport
	{
        public XmlNodeFixedDataHeader(ColumnsDefinition columnsDefinition)
			:base(columnsDefinition, null)
		{
			// Undefined values become empty text. This changes the options of the definition
			// passed in, which the caller still holds.
			columnsDefinition.ColumnsOptions.ValueForNotDefinedData = "";
		}


		public override string ErrorCodeToString(int errorId)
		{
			throw new NotImplementedException();
		}

		public override string Name
		{
			get
			{
				return "fixeddataheader";
			}
		}

		public override int LoadType
		{
			get
			{
				return (int)Act46ReportEnum.EFixedDataHeaderLoadType.THE_ONLY_ONE;
			}
		}

        public override int ReportId
        {
            get
            {
                return (int)Act46ReportEnum.ReportType_Act46.FixedData;
            }
        }

		protected override void ShowErrorNothingToExport()
		{
			throw new NotImplementedException();
		}
	}
}
