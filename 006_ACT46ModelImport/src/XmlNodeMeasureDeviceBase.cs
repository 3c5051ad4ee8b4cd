/*
 * Tags every measure-device XML entry read through this node as the IntBase load device subtype;
 * all other behaviour comes from XmlNodeMeasureDevice.
 */
using Act46FormsModel.BusinessObjects;

namespace ACT46ModelImport
{
    public class XmlNodeMeasureDeviceBase : XmlNodeMeasureDevice
    {
        public XmlNodeMeasureDeviceBase(ColumnsDefinition columnsDefinition, ColumnsDefinition attrColumns)
            : base(columnsDefinition, attrColumns)
        { 
        }

        /// <summary>
        /// Fixed for every instance, whatever the column definitions hold.
        /// </summary>
        public override DevicePackageModelList.ELoadDeviceSubType DevSubName
        {
            get { return DevicePackageModelList.ELoadDeviceSubType.IntBase; }
        }
    }
}
