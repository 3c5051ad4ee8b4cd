/*
 * Base class for the nodes of the XML export. AddNode asks the node's loader for objects one at a
 * time and writes one element per object, named after the node. Attributes come from the attribute
 * columns and child elements from the ordinary columns, while columns that carry their own export
 * node are exported recursively one level deeper. XmlNodeExportState carries the previous device
 * type and the last integer attribute value across calls, so RWM numbering continues after the
 * HKVE devices written before it. Subclasses supply the name, load type, report id, options and
 * the reaction when nothing is exported.
 */
using CommonTools;
using System.Xml;
using Act46FormsModel.BusinessObjects;
using ProjectMeterType = Act46FormsModel.BusinessObjects.MeterType;

namespace ACT46ModelImport
{
	public abstract class XmlNodeExport : XmlNodeExportBase
	{
		/// <summary>
		/// Columns written as child elements. When null, the hierarchy pass in AddNode is skipped.
		/// </summary>
		ColumnsDefinition columnsDefinition = null;
        /// <summary>
        /// Columns written as attributes. When null, the base AddAttributes does nothing.
        /// </summary>
        ColumnsDefinition attrColumns = null;

		private int rootLevel = 0;

		public XmlNodeExport(ColumnsDefinition columnsDefinition, ColumnsDefinition attrColumns)
		{
			this.columnsDefinition = columnsDefinition;
            this.attrColumns = attrColumns;
		}

        /// <summary>
        /// Bit flags for Options: 1 suppresses the empty element when nothing loads at the root
        /// level, and 2 does the same at a nested level.
        /// </summary>
        public const int DONT_WRITE_EMPTY_ROOT_NODE = 1;
        public const int DONT_WRITE_EMPTY_NODE = 2;
        /// <summary>
        /// Keys into XmlNodeExportState, written by AddAttributes and WriteAttributes and read back
        /// on the next object.
        /// </summary>
        public const string PREVIOUS_DEVICE_TYPE_KEY_NAME = "PreviousDeviceType";
        public const string PREVIOUS_NR_ATTRIBUTE_VALUE_KEY_NAME = "PreviousNrAttributeValue";
        public const string PREVIOUS_NR_ATTRIBUTE_STARTING_FROM_KEY_NAME = "NrAttributeStatingFrom";
        


        /// <summary>
        /// Adds one attribute per valid item that has a column description, named after the column.
        /// The attribute is added even when the value is null or empty and then keeps no value.
        /// </summary>
        protected virtual void WriteAttributes(XmlDocument document, XmlNode newNode, ExportDataRow dataRow, string deviceTypeName)
        {
            if (dataRow != null)
            {
                for (int i = 0; i < dataRow.Count; i++)
                {
                    ExportItem columnData = dataRow[i];
                    if (columnData.Valid == true)
                    {
                        ColumnDescription columnDescription = columnData.ColumnDescription;
                        if (columnDescription != null)
                        {
                            XmlAttribute newAttr = document.CreateAttribute(columnDescription.Name);
                            newNode.Attributes.Append(newAttr);
                            
                            string rawValue = columnData.ItemValue;

                            if (rawValue == null) rawValue = string.Empty;
                            if (rawValue.Length > 0)
                            {
                                int nrAttrValue;
                                // Every value that parses as an integer takes part in the
                                // numbering, whatever column it belongs to. Other text is copied
                                // unchanged.
                                if (int.TryParse(rawValue, out nrAttrValue))
                                {
                                    string prevDevTypeName = XmlNodeExportState.GetValue<string>(PREVIOUS_DEVICE_TYPE_KEY_NAME);
                                    // On the first RWM object after an HKVE object, the last
                                    // stored number becomes the offset for the RWM numbers that
                                    // follow. For example, HKVE objects numbered 1 to 5 leave 5
                                    // stored. An RWM object with 1 is then written as 6 and the
                                    // next with 2 as 7, because the offset is only reset on a new
                                    // HKVE-to-RWM change.
                                    if (prevDevTypeName == typeof(XmlExportMeasureBaseDeviceData).Name && deviceTypeName == typeof(XmlExportMeasureRwmDeviceData).Name)
                                    {
                                        int curNr = XmlNodeExportState.GetValue<int>(PREVIOUS_NR_ATTRIBUTE_VALUE_KEY_NAME);
                                        XmlNodeExportState.SetValue(PREVIOUS_NR_ATTRIBUTE_STARTING_FROM_KEY_NAME, curNr);
                                    }
                                    if (deviceTypeName == typeof(XmlExportMeasureRwmDeviceData).Name)
                                    {
                                        newAttr.Value = string.Format("{0}", nrAttrValue + XmlNodeExportState.GetValue<int>(PREVIOUS_NR_ATTRIBUTE_STARTING_FROM_KEY_NAME));
                                    }
                                    else
                                    {
                                        newAttr.Value = string.Format("{0}", nrAttrValue);
                                    }
                                    // The raw number is stored, not the offset one, so the next
                                    // offset is taken from the number as loaded.
                                    XmlNodeExportState.SetValue(PREVIOUS_NR_ATTRIBUTE_VALUE_KEY_NAME, nrAttrValue);

                                }
                                else
                                {
                                    newAttr.Value = rawValue;
                                }
                            }
                        }
                    }
                }
            }
        }

        
        /// <summary>
        /// Adds one child element per valid item with a column description. Null or empty values
        /// give an empty element with no text node.
        /// </summary>
        protected virtual void WriteNode(XmlDocument document, XmlNode newNode, ExportDataRow dataRow)
        {
            if (dataRow != null)
            {
                for (int i = 0; i < dataRow.Count; i++)
                {
                    ExportItem columnData = dataRow[i];
                    if (columnData.Valid == true)
                    {
                        ColumnDescription columnDescription = columnData.ColumnDescription;
                        if (columnDescription != null)
                        {
                            XmlNode newChildNode = document.CreateElement(columnDescription.Name);
                            newNode.AppendChild(newChildNode);
                            
                            string rawValue = columnData.ItemValue;

                            if (rawValue == null) rawValue = string.Empty;
                            if (rawValue.Length > 0)
                            {
                                XmlNode textNode = document.CreateTextNode(rawValue);
                                newChildNode.AppendChild(textNode);
                            }
                        }
                    }
                }
            }
        }

        protected virtual void AddAttributes(object storageObject, XmlDocument document, XmlNode newNode)
        {
            if (attrColumns != null)
            {
                if (storageObject != null)
                {
                    // The runtime type name of the loaded object decides the numbering in
                    // WriteAttributes.
                    string devTypeName = storageObject.GetType().Name;

                    ExportDataRow dataRow = new ExportDataRow(attrColumns);
                    dataRow.ImportFrom(storageObject);

                    WriteAttributes(document, newNode, dataRow, devTypeName);
                    // Recorded only after WriteAttributes, which must still see the previous
                    // object's type to detect the HKVE-to-RWM change.
                    XmlNodeExportState.SetValue(PREVIOUS_DEVICE_TYPE_KEY_NAME, devTypeName);
                }
            }
        }

        protected abstract void ShowErrorNothingToExport();
        
        /// <summary>
        /// Default 0: empty elements are written at every level.
        /// </summary>
        protected virtual int Options
        {
            get
            {
                return 0;
            }
        }

		public override void AddNode(XmlDocument document, XmlNode node, int level, object dictObj_ = null)
		{
			// Without a loader nothing is written and no error is raised.
			CommonTools.ILoad loadInterface = this.GetLoadInterface();

			if (loadInterface != null)
			{
                // Runs before InitLoad, so the loader's device-subtype settings are in place when
                // loading starts.
                CheckNodeExportType(ref loadInterface);
				object storageObject = null;

				loadInterface.InitLoad(this.LoadType, this.ReportId);
                XmlExportParentLoad parentLoadExport = loadInterface as XmlExportParentLoad;
                // Only an owner of exactly type DevicePackageModelList receives dictObj_.
                if (parentLoadExport != null && parentLoadExport.OwnerLoader.GetType() == typeof(DevicePackageModelList))
                {
                    DevicePackageModelList dLoader = parentLoadExport.OwnerLoader as DevicePackageModelList;
                    if (dLoader != null)
                    {
                        dLoader.MultiImportDictObject = dictObj_;
                    }
                    
                }

				storageObject = loadInterface.Load();

				// Nothing was loaded on the first call, so an empty element is written unless
				// Options suppresses it for this level, and then the subclass reports. For
				// example, XmlNodeMeasureDevice returns 1: at its root level 1 & 1 is non-zero and
				// nothing is written, while at a nested level 1 & 2 is 0 and an empty element
				// appears.
				if (storageObject == null)
				{
					if ((level == this.RootLevel && (Options & XmlNodeExport.DONT_WRITE_EMPTY_ROOT_NODE) == 0) ||
						(level != RootLevel && (Options & XmlNodeExport.DONT_WRITE_EMPTY_NODE) == 0))
					{
                        XmlNode newNode = document.CreateElement(this.Name);
                        // Passing null means the base AddAttributes adds nothing, though an
                        // override may still add attributes.
                        AddAttributes(null, document, newNode);
						node.AppendChild(newNode);
					}

					this.ShowErrorNothingToExport();
				}
				else
				{
					while (storageObject != null)
					{
						bool isEmpty = false;
						XmlExportDataPointData dp = storageObject as XmlExportDataPointData;
						if (dp != null)
						{
							isEmpty = dp.IsEmpty;
							// An empty statistic value is not skipped: Value and Dimension get the
							// placeholder "x x x" and the point is written. Other empty data
							// points produce no element, but the loop goes on.
							if (isEmpty && dp.IsStatisticValue)
							{
								dp.Value = "x x x";
								dp.Dimension = "x x x";
								isEmpty = false;
							}
						}

						if (!isEmpty)
						{
							XmlNode newNode = document.CreateElement(this.Name);

                            AddAttributes(storageObject, document, newNode);

							node.AppendChild(newNode);

							ExportDataRow dataRow = new ExportDataRow(columnsDefinition);

							if (columnsDefinition != null)
							{
								for (int i = 0; i < columnsDefinition.Count; i++)
								{
									ColumnDescription columnDescription = columnsDefinition[i];
									if (columnDescription != null)
									{
										// Hierarchy columns are exported first, one level deeper,
										// so nested elements come before this node's own value
										// elements inside newNode.
										if (columnDescription.ItemType == ColumnDescription.EItemType.Hierarchy)
										{
											if (columnDescription.XmlNodeExport != null)
											{
												columnDescription.XmlNodeExport.RootLevel = level + 1;
												columnDescription.XmlNodeExport.AddNode(document, newNode, columnDescription.XmlNodeExport.RootLevel, dictObj_);
											}
										}
									}
								}
							}

							dataRow.ImportFrom(storageObject);
							this.WriteNode(document, newNode, dataRow);
						}

						// Loading continues until the loader returns null, including after skipped
						// empty points.
						storageObject = loadInterface.Load();
					}
				}
			}
		}

        /// <summary>
        /// Applies only to exact XmlNodeMeasureDeviceBase or XmlNodeMeasureDeviceRwm nodes whose
        /// loader is an XmlExportMeasureDeviceCollection owned by a DevicePackageModelList. It
        /// switches that owner to XML-export loading and selects HKVE for the base node and RWM for
        /// the RWM node. Any other combination leaves the loader untouched.
        /// </summary>
        private void CheckNodeExportType(ref CommonTools.ILoad loadInterface_)
        {
            if (this.GetType() == typeof(XmlNodeMeasureDeviceBase) || this.GetType() == typeof(XmlNodeMeasureDeviceRwm))
            {
                if (loadInterface_.GetType() == typeof(XmlExportMeasureDeviceCollection))
                {
                    XmlExportMeasureDeviceCollection rLoad = loadInterface_ as XmlExportMeasureDeviceCollection;
                    if (rLoad != null && rLoad.OwnerLoader.GetType() == typeof(DevicePackageModelList))
                    {
                        DevicePackageModelList dLoader = rLoad.OwnerLoader as DevicePackageModelList;
                        if (dLoader != null)
                        {
                            dLoader.LoadByXmlExport = true;
                            dLoader.LoadDeviceSubType = this.GetType() == typeof(XmlNodeMeasureDeviceBase) ? DevicePackageModelList.ELoadDeviceSubType.HKVE : DevicePackageModelList.ELoadDeviceSubType.RWM;
                        }               
                        
                    }
                }
            }
        }

		public override ColumnsDefinition GetColumnsDefinition
		{
			get
			{
				return this.columnsDefinition;
			}
		}

        public ColumnsDefinition AttrColumns
        {
            get
            {
                return this.attrColumns;
            }
        }

        /// <summary>
        /// Set by the parent node to its own level plus one just before it calls AddNode on this
        /// node. AddNode compares it with the level argument to choose between the two Options
        /// flags.
        /// </summary>
        public int RootLevel
        {
            get { return rootLevel; }
            set { rootLevel = value; }
        }

	}
}
