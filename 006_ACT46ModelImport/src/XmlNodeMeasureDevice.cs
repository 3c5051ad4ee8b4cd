/*
 * Abstract export node for "measuredev" elements of the fixed-data report, loaded object by
 * object. Subclasses name the device sub type. An empty result at the root level writes nothing
 * and raises no error.
 */
using System;
using CommonTools;
using ProjectMeterType = Act46FormsModel.BusinessObjects.MeterType;
using Act46FormsModel.BusinessObjects;

namespace ACT46ModelImport
{
	public abstract class XmlNodeMeasureDevice : XmlNodeExport
	{
        public abstract DevicePackageModelList.ELoadDeviceSubType DevSubName
		{
			get;
		}

		public XmlNodeMeasureDevice(ColumnsDefinition columnsDefinition, ColumnsDefinition attrColumns)
			: base(columnsDefinition, attrColumns)
		{
			// Undefined values are written as empty text; this changes the options of the caller's
			// column definition.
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
				return "measuredev";
			}
		}

		public override int LoadType
		{
			get
			{
				return (int)Act46ReportEnum.EMeasureDeviceLoadType.OBJECT;
			}
		}

        public override int ReportId
        {
            get
            {
                return (int)Act46ReportEnum.ReportType_Act46.FixedData;
            }
        }

		/// <summary>
		/// Only DONT_WRITE_EMPTY_ROOT_NODE is set, so an empty nested measure-device node still
		/// gets an empty element.
		/// </summary>
		protected override int Options
		{
			get
			{
				return XmlNodeExport.DONT_WRITE_EMPTY_ROOT_NODE;
			}
		}

		protected override void ShowErrorNothingToExport()
		{
            //Not requested to show error
        }

	}
}
