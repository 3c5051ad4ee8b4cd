/*
 * Tags every measure-device XML entry read through this node as the RWM load device subtype; all
 * other behaviour is inherited.
 */
using Act46FormsModel.BusinessObjects;

namespace ACT46ModelImport
{
    public class XmlNodeMeasureDeviceRwm : XmlNodeMeasureDevice
    {
        /// <summary>
        /// Adds no state: both column definitions go to the base unchanged.
        /// </summary>
        public XmlNodeMeasureDeviceRwm(ColumnsDefinition columnsDefinition, ColumnsDefinition attrColumns)
            : base(columnsDefinition, attrColumns)
        { 
        }

        public override DevicePackageModelList.ELoadDeviceSubType DevSubName
        {
            get { return DevicePackageModelList.ELoadDeviceSubType.RWM; }
        }
    }
}
