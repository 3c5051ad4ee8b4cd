/*
 * Lets an XmlExportDataPointValues set be walked one point at a time through the loader interface.
 * InitLoad takes the base class's Current object, or calls the base Load when that is null, and
 * fills every data point from it. Load then returns the points in insertion order until the set
 * runs out, and CloseLoad rewinds the cursor.
 */
namespace ACT46ModelImport
{
    using CommonTools;

    public class XmlExportDataPointCollection : XmlExportParentLoad
    {
        private readonly XmlExportDataPointValues xmlExportDataPointValues;
        /// <summary>
        /// Index of the next point to hand out; reset to 0 by InitLoad and CloseLoad.
        /// </summary>
        private int currentIndex = 0;
        private XmlExportDataPointData current = null;

        public XmlExportDataPointCollection(ILoad ownerLoader, XmlExportDataPointValues xmlExportDataPointValues)
            : base(ownerLoader)
        {
            this.xmlExportDataPointValues = xmlExportDataPointValues;
        }
        
        public override void InitLoad(int loadType, int reportId)
        {
            object ownerObj = null;

            ownerObj = base.Current;
            currentIndex = 0;

            if (ownerObj == null)
            {
                ownerObj = base.Load();
            }

            if (ownerObj != null && xmlExportDataPointValues != null)
            {
                xmlExportDataPointValues.Load(ownerObj);
            }

        }

        public override void CloseLoad()
        {
            currentIndex = 0;
            current = null;
        }

        public override object Load()
        {
            object o = null;
            current = null;

            // Past the end, Load returns null and leaves Current null. With the 13-point Rwm set,
            // for example, calls 1 to 13 return points and call 14 returns null.
            if (currentIndex < xmlExportDataPointValues.Count)
            {
                o = xmlExportDataPointValues[currentIndex];
                current = o as XmlExportDataPointData;
                currentIndex++;
            }

            return o;
        }

        public XmlExportDataPointValues XmlExportDataPointValues
        {
            get { return xmlExportDataPointValues; }
        }

        public override object Current
        {
            get { return current; }
        }
    }
}
