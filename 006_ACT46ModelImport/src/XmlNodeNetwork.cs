/*
 * Export node for the "network" element of the fixed-data report. When the loader yields nothing
 * it raises a fatal error. Every network element it writes carries the attribute nr with value 1.
 */
using CommonTools;
using Act46FormsModel.BusinessObjects;

namespace ACT46ModelImport
{
	public class XmlNodeNetwork : XmlNodeExport
	{
		public enum Errors
		{
			ErrorByExportLine = 0,
			NothingToExport = 1
		}

		public XmlNodeNetwork(ColumnsDefinition columnsDefinition)
			: base(columnsDefinition, null)
		{
			columnsDefinition.ColumnsOptions.ValueForNotDefinedData = "";
		}

		public override string ErrorCodeToString(int errorId)
		{
			return "Nothing";
		}

		public override string Name
		{
			get
			{
				return "network";
			}
		}

		public override int LoadType
		{
			get
			{
				return (int)Act46ReportEnum.ENetworkLoadType.THE_ONLY_ONE;                                    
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
            // Raises a Fatal error with code NothingToExport (1). ErrorCodeToString returns
            // "Nothing" for every code.
            CommonTools.ErrorEventArgs eventArgs = new CommonTools.ErrorEventArgs((int)XmlNodeNetwork.Errors.NothingToExport, CommonTools.ErrorEventArgs.Severity.Fatal);
            this.InvokeOnError(eventArgs);
		}

        /// <summary>
        /// Replaces the attribute-column logic. The storage object is ignored, nothing is recorded
        /// in XmlNodeExportState, and nr="1" is written, also on the empty element AddNode creates
        /// when nothing loads.
        /// </summary>
        protected override void AddAttributes(object storageObject, System.Xml.XmlDocument document, System.Xml.XmlNode newNode)
        {
            System.Xml.XmlAttribute newAttr = document.CreateAttribute("nr");
            newNode.Attributes.Append(newAttr);
            newAttr.Value = "1";
            
        }

	}
}
