/*
 * A single exported data point: a value, its dimension text, a storage number, a tariff and a sub
 * unit. Subclasses set these in their constructors and may attach column descriptions. Load then
 * reads the value, and optionally the dimension, from a storage object. CreateItem finds the
 * public property named by the column's ExportFieldName on the object's runtime type, stores it on
 * the column, and lets an ExportItem produce the value as a string.
 */
namespace ACT46ModelImport
{
    using System;
    using System.Reflection;
    using BusinessObjects.DataModels;

    public class XmlExportDataPointData
    {
        protected int storageNr;
        protected object value;
        protected string dimension;
        protected int tariff;
        protected int subUnit;
        private bool isStatisticValue;

        /// <summary>
        /// Starts true, so a point counts as empty until LoadValue sees a non-empty string. Points
        /// without a value column must set it themselves.
        /// </summary>
        private bool isEmpty = true;

        protected ColumnDescription columnDescriptionValue = null;
        protected ColumnDescription columnDescriptionDimension = null;
        private GlobalColumnOptions globalColumnOptions = null;

        public XmlExportDataPointData(GlobalColumnOptions globalColumnOptions)
        {
            this.globalColumnOptions = globalColumnOptions;
        }

        /// <summary>
        /// The PropertyInfo found here is written onto the passed column description itself,
        /// replacing whatever an earlier call stored there. GetProperty yields null when no public
        /// property has that name.
        /// </summary>
        protected static ExportItem CreateItem(Object storageObject, ColumnDescription columnDescription)
        {
            Type modelType = storageObject.GetType();


            if (columnDescription != null)
            {
                PropertyInfo pi = modelType.GetProperty(columnDescription.ExportFieldName);
                columnDescription.ExternalDataProperty = pi;
            }

            ExportItem exportItem = new ExportItem(columnDescription);
            exportItem.ImportData(storageObject);

            return exportItem;
        }

        protected void LoadValue(Object storageObject, ColumnDescription columnDescription)
        {
            ExportItem exportItem = CreateItem(storageObject, columnDescription);
            value = exportItem.ItemValue;
            // A zero-length string marks the point empty. The string is stored in value whether or
            // not it is empty.
            IsEmpty = (exportItem.ItemValue.Length == 0);
        }

        protected void LoadDimension(object storageObject, ColumnDescription columnDescription)
        {
            ExportItem exportItem = CreateItem(storageObject, columnDescription);
            // Replaces any fixed dimension text the constructor set.
            dimension = exportItem.ItemValue;
        }

        /// <summary>
        /// The value is read before the dimension. A point with neither column keeps its
        /// constructor values and its IsEmpty state.
        /// </summary>
        public virtual void Load(object storageObject)
        {
            if (columnDescriptionValue != null)
            {
                LoadValue(storageObject, columnDescriptionValue);
            }

            if (columnDescriptionDimension != null)
            {
                LoadDimension(storageObject, columnDescriptionDimension);
            }
        }

        public int StorageNr
        {
            get { return storageNr; }
        }

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public string Dimension
        {
            get { return dimension; }
            set { dimension = value; }
        }

        public int Tariff
        {
            get { return tariff; }
        }

        public int SubUnit
        {
            get { return subUnit; }
        }

        public ColumnDescription ColumnDescriptionValue
        {
            get { return columnDescriptionValue; }
        }

        public ColumnDescription ColumnDescriptionDimension
        {
            get { return columnDescriptionDimension; }
        }

        public bool IsEmpty
        {
            get { return isEmpty; }
            protected set { isEmpty = value; }
        }

        public bool IsStatisticValue
        {
            get { return isStatisticValue; }
            set { isStatisticValue = value; }
        }
    }
}
