/*
 * Measuring-device XML column description that passes both nodes unchanged to its device base
 * class.
 */
namespace ACT46ModelImport
{
    public class XmlColumnsDescriptionMeasureDevice : ACT46ModelImport.Device.XmlColumnsDescriptionDevice
    {
        public XmlColumnsDescriptionMeasureDevice(XmlNodeExport fixedDataHeader, XmlNodeExport dataPointNode):base(fixedDataHeader, dataPointNode)
        {
        }
    }
}
