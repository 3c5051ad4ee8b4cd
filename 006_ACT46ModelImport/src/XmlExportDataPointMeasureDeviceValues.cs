/*
 * Abstract base for measure device data point sets, with a generic factory that builds a set
 * through its parameterless constructor.
 */
namespace ACT46ModelImport
{
    public abstract class XmlExportDataPointMeasureDeviceValues : XmlExportDataPointValues
    {
        public static T CreateNewInstance<T>() where T : XmlExportDataPointMeasureDeviceValues, new()
        {
            var newItem = new T();
            return newItem;
        }
    }
}
