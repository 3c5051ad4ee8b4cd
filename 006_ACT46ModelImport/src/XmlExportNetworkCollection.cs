/*
 * Loader that yields one placeholder object per pass. After InitLoad, the first Load returns it
 * and later calls return null until InitLoad or CloseLoad resets the counter. Current always
 * returns the same placeholder, even before any Load.
 */
namespace ACT46ModelImport
{
    using System;
    using CommonTools;

    public class XmlExportNetworkCollection : ILoad
    {
        public event EventHandler<EventArgs> OnLoadRow;

        public void InitLoad(int loadType, int reportId)
        {
            counter = 0;
        }

        public void CloseLoad()
        {
            counter = 0;
        }

        public Object Load()
        {
            Object o = null;

            if (counter == 0)
            {
                o = tempObject;
                counter++;
            }
            return o;
        }

        public object Current
        {
            get
            {
                return tempObject;
            }
        }

        private int counter = 0;
        private object tempObject = new object();
    }
}
