/*
 * Base for the device categories. Each subclass lists the medium bytes it accepts and an optional
 * medium to group by, and this class turns the subclass's own type name into a localized display
 * name. IsDevice tests a medium against the subclass's list. CategorieName maps the short type
 * name through a fixed switch to a resource key and looks that key up in the DeviceCategories
 * resources. A new subclass gets a display name only if its type name has a case in that switch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;

namespace Act46ApplicationLib.DeviceCategories
{
    public abstract class DeviceCategorieSelection
    {
        /// <summary>
        /// Each instance owns a ResourceManager over the same resource base name that the generated
        /// DeviceCategories class uses; lookups follow the current UI culture.
        /// </summary>
        ResourceManager resManager;
        public DeviceCategorieSelection()
        {
            resManager = new ResourceManager("Act46ApplicationLib.DeviceCategories.DeviceCategories", typeof(DeviceCategorieSelection).Assembly);
        }

        internal abstract byte[] PossibleMediums
        {
            get;
        }

        internal abstract byte? MediumForGroupingData
        {
            get;
        }

        /// <summary>
        /// Rebuilt on every access. Dictionary.Add throws ArgumentException if PossibleMediums
        /// holds a byte twice, and every value is the same CategorieName, so IsDevice relies only
        /// on the keys.
        /// </summary>
        private Dictionary<byte, string> ListOfPossibleMediums
        {
            get
            {
                Dictionary<byte, string> possibleMediumList = new Dictionary<byte, string>();
                foreach (byte medium in PossibleMediums)
                {
                    possibleMediumList.Add(medium, CategorieName);
                }
                return possibleMediumList;
            }
        }
        public bool IsDevice(byte medium)
        {
            return ListOfPossibleMediums.ContainsKey(medium);
        }

        public string CategorieName
        {
            get
            {
                string typeResourceName = "";
                // Name is the short type name, so Kmz gives the key _7; a subclass whose name has
                // no case here keeps the empty key.
                switch (Name)
                {
                    case "Rwm": typeResourceName = "_19";
                        break;

                    case "Wwz": typeResourceName = "_18";
                        break;

                    case "Wmz": typeResourceName = "_17";
                        break;
                    
                    case "WKmz": typeResourceName = "_16";
                        break;
                    
                    case "Waz": typeResourceName = "_15";
                        break;
   
                    case "Unknown": typeResourceName = "_14";
                        break;

                    case "Steam": typeResourceName = "_13";
                        break;

                    case "Reserved": typeResourceName = "_12";
                        break;

                    case "Pressure": typeResourceName = "_11";
                        break;

                    case "Other": typeResourceName = "_10";
                        break;

                    case "Oil": typeResourceName = "_9";
                        break;

                    case "Kwz":  typeResourceName = "_8";
                        break;

                    case "Kmz": typeResourceName = "_7";
                        break;

                    case "Hkve": typeResourceName = "_6";
                        break;

                    case "Gas": typeResourceName = "_5";
                        break;

                    case "Electricity": typeResourceName = "_4";
                        break;

                    case "Bus":  typeResourceName = "_3";
                        break;

                    case "Air": typeResourceName = "_2";
                        break;

                    case "ADConverter": typeResourceName = "_1";
                        break;
                }

                return resManager.GetString(typeResourceName);
            }
        }

        internal string Name
        {
            get
            {
                // Relies on ToString giving the full type name, as object.ToString does when not
                // overridden; Act46ApplicationLib.DeviceCategories.Hkve becomes Hkve.
                return this.ToString().Replace("Act46ApplicationLib.DeviceCategories.", "");
            }
        }
    }
}
