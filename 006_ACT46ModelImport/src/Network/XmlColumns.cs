/*
 * Describes the hierarchy columns of a network export: a collector-device column at slot 0 and a
 * measure-device column at slot 1, with HKVE and RWM variants. XmlColumnsDescriptionNetwork turns
 * a list of child export nodes into these columns. It attaches each node to its column so that
 * XmlNodeExport.AddNode can recurse into it while writing the network element.
 */
using System;
using CommonTools;

namespace ACT46ModelImport.Network
{
	public class XmlColumns
	{
		public const int COLLECTOR_DEVICE = 0;
        public const int MEASURE_DEVICE = 1;
	}

	public class CollectorDeviceColumn : HierarchyColumnDescription
	{
		public CollectorDeviceColumn(GlobalColumnOptions globalColumnOptions)
			: base(globalColumnOptions)
		{
		}

		public override int Id
		{
			get
			{
				return XmlColumns.COLLECTOR_DEVICE;
			}
		}

		public override int Position
		{
			get
			{
				return XmlColumns.COLLECTOR_DEVICE;
			}
		}

		public override string Name
		{
			get
			{
				// Used by XmlNodeExport as the element name for this column.
				return "colectordev";
			}
		}

		public override bool IsMandatory
		{
			get
			{
				return true;
			}
		}
	}

    /// <summary>
    /// Base for both measure-device variants. They share slot 1 and Name "measuredev" and differ
    /// only in DevSubName.
    /// </summary>
    public abstract class MeasureDeviceColumn : HierarchyColumnDescription
    {
        public abstract string DevSubName
        {
            get;
        }

        public MeasureDeviceColumn(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        public override int Id
        {
            get
            {
                return XmlColumns.MEASURE_DEVICE;
            }
        }

        public override int Position
        {
            get
            {
                return XmlColumns.MEASURE_DEVICE;
            }
        }

        public override string Name
        {
            get
            {
                return "measuredev";
            }
        }

        public override bool IsMandatory
        {
            get
            {
                return true;
            }
        }
    }

    public class MeasureDeviceColumnHkve : MeasureDeviceColumn
    {
        public MeasureDeviceColumnHkve(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
		{
		}

        public override string DevSubName
        {
            get { return "HKVE"; }
        }

	}

    public class MeasureDeviceColumnRwm : MeasureDeviceColumn
    {
        public MeasureDeviceColumnRwm(GlobalColumnOptions globalColumnOptions)
            : base(globalColumnOptions)
        {
        }

        public override string DevSubName
        {
            get { return "RWM"; }
        }

    }

	public class XmlColumnsDescriptionNetwork : ColumnsDefinition
	{
        /// <summary>
        /// Each device node is matched by its exact runtime type, so a subclass of a listed type is
        /// not matched. A node can satisfy at most one of the checks. A node of any other type gets
        /// no column and is dropped, and columns are added in argument order.
        /// </summary>
        public XmlColumnsDescriptionNetwork(params XmlNodeExport[] devices)
		{
			// Quoting and double-quote escaping are switched off before any column is created, and
			// every column below receives this options object.
			this.globalColumnOptions.EncloseString = false;
            this.globalColumnOptions.EscapeDoubleQuotes = false;

			foreach (XmlNodeExport d in devices)
			{
				HierarchyColumnDescription hcd = null;

				if (d.GetType() == typeof(XmlNodeCollectorDevice))
				{
					hcd = new CollectorDeviceColumn(this.globalColumnOptions);
				}

				// An XmlNodeMeasureDeviceBase node maps to the HKVE column.
				if (d.GetType() == typeof(XmlNodeMeasureDeviceBase))
				{
                    hcd = new MeasureDeviceColumnHkve(this.globalColumnOptions);
				}
                if (d.GetType() == typeof(XmlNodeMeasureDeviceRwm))
                {
                    hcd = new MeasureDeviceColumnRwm(this.globalColumnOptions);
                }


                if (hcd != null)
				{
					// AddNode recurses only into hierarchy columns whose XmlNodeExport is set,
					// which this assignment provides.
					hcd.XmlNodeExport = d;
					this.Add(hcd);
				}
			}
		}

		public override bool DuplicatesAllowed
		{
			get
			{
				throw new NotImplementedException();
			}
		}
	}

}
