/*
 * Gives collector devices the general device column description, adding no members or behavior of
 * its own.
 */
using ACT46Model.Definitions;
using ACT46ModelImport.Device;
using BusinessObjects.DataManager.Act46ModelRaw;

namespace ACT46ModelImport.CollectorDevice 
{
	public class XmlColumnsDescriptionCollectorDevice:XmlColumnsDescriptionDevice
	{
		/// <summary>
		/// Both nodes go to the base constructor as given, with no checks here.
		/// </summary>
		public XmlColumnsDescriptionCollectorDevice(XmlNodeExport fixedDataHeader,XmlNodeExport dataPointNode)
		: base(fixedDataHeader,dataPointNode)
		{
        }
    }
}
