/*
 * Finds which device category a medium byte belongs to. GetCategory and GetMediumForGrouping each
 * build a fresh list of all category instances through CreateList and take the first one, in list
 * order, whose PossibleMediums contains the medium. The Add order in CreateList therefore decides
 * which category wins if two share a medium. DeviceCategorieList instead keeps one list, built on
 * first access.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Act46ApplicationLib.DeviceCategories
{
    public static class DeviceCategory
    {
        private static IList<DeviceCategorieSelection> deviceCategorieList = null;
        /// <summary>
        /// Medium 0x0B matches Kmz and returns Kmz's CategorieName; a medium that no category lists
        /// returns string.Empty.
        /// </summary>
        public static string GetCategory(byte medium)
        {
            string categoryName = string.Empty;
            var list = CreateList();
            foreach (var categorie in list)
            {
                if (categorie.IsDevice(medium))
                {
                    categoryName = categorie.CategorieName;
                    break;
                }
            }

            return categoryName;
        }

        /// <summary>
        /// Kmz lists 0x0A and 0x0B with 0x0A as its grouping value, so an input of 0x0B returns
        /// 0x0A and both heat mediums group together; Convert.ToByte throws OverflowException for
        /// inputs outside 0 to 255.
        /// </summary>
        public static int GetMediumForGrouping(int medium)
        {
            // Starts as the input so it is returned unchanged when no matching category has a
            // grouping value; Waz matches 0x15 but is passed over because its value is null, and
            // the search goes on.
            int usedMedium = medium;
            var list = CreateList();
            foreach (var categorie in list)
            {
                //if any of the mediums for the category are the same as the medium we recieved and the enumeration has value we grab the needed medium and exit the loop.
                if (categorie.PossibleMediums.Contains(Convert.ToByte(medium)) && categorie.MediumForGroupingData.HasValue)
                {
                    usedMedium = categorie.MediumForGroupingData.Value;
                    break;
                }
            }

            return usedMedium;
        }
        
        private static IList<DeviceCategorieSelection> CreateList()
        {
            IList<DeviceCategorieSelection> categoryList = new List<DeviceCategorieSelection>();
            categoryList.Add(new ADConverter() as DeviceCategorieSelection);
            categoryList.Add(new Air() as DeviceCategorieSelection);
            categoryList.Add(new Bus() as DeviceCategorieSelection);
            categoryList.Add(new Electricity() as DeviceCategorieSelection);
            categoryList.Add(new Gas() as DeviceCategorieSelection);
            categoryList.Add(new Hkve() as DeviceCategorieSelection);
            categoryList.Add(new Kmz() as DeviceCategorieSelection);
            categoryList.Add(new Oil() as DeviceCategorieSelection);
            categoryList.Add(new Other() as DeviceCategorieSelection);
            categoryList.Add(new Pressure() as DeviceCategorieSelection);
            categoryList.Add(new Reserved() as DeviceCategorieSelection);
            categoryList.Add(new Steam() as DeviceCategorieSelection);
            categoryList.Add(new Unknown() as DeviceCategorieSelection);
            categoryList.Add(new Waz() as DeviceCategorieSelection);
            categoryList.Add(new Kwz() as DeviceCategorieSelection);
            categoryList.Add(new Wwz() as DeviceCategorieSelection);
            categoryList.Add(new WKmz() as DeviceCategorieSelection);
            categoryList.Add(new Wmz() as DeviceCategorieSelection);
            categoryList.Add(new Rwm() as DeviceCategorieSelection);
            return categoryList;
        }

        public static IList<DeviceCategorieSelection> DeviceCategorieList
        {
            get
            {
                // Built on first access and reused, so every caller receives the same list
                // instance.
                if (deviceCategorieList == null)
                {
                    deviceCategorieList = CreateList();
                }

                return deviceCategorieList;
            }
        }
    }
}
