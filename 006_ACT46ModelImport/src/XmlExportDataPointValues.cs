/*
 * Ordered set of data points. Subclasses fill it in their constructors through Add, and Load
 * passes one storage object to every point in insertion order.
 */
namespace ACT46ModelImport
{
    using System.Collections.Generic;

    public class XmlExportDataPointValues
    {
        private readonly List<XmlExportDataPointData> dataPointValues = new List<XmlExportDataPointData>();

        /// <summary>
        /// Each set creates its own options instance, and subclasses adjust it before building
        /// their points.
        /// </summary>
        protected readonly GlobalColumnOptions globalColumnOptions = new GlobalColumnOptions();

        public XmlExportDataPointValues()
        {
        }

        protected void Add(XmlExportDataPointData item)
        {
            dataPointValues.Add(item);
        }

        public virtual void Load(object storageObject)
        {
            foreach (var i in dataPointValues)
            {
                i.Load(storageObject);
            }
        }

        public int Count
        {
            get { return dataPointValues.Count; }
        }

        public XmlExportDataPointData this[int index]
        {
            // Like List, this throws ArgumentOutOfRangeException for an index outside 0 to Count
            // minus 1.
            get { return dataPointValues[index]; }
        }

        public GlobalColumnOptions ColumnsOptions
        {
            get { return globalColumnOptions; }
        }
    }
}
