/*
 * Loads all AHW rows from a user database once, at construction, and answers display queries by
 * device number. The constructor points a new Model at the given path and name and fetches the
 * rows. It then indexes them in a dictionary keyed by GER_NR11 parsed as an int. GetDisplayData
 * picks a localized label by object id and looks up the row by the parsed device number. It
 * returns a DisplayData holding the label and the matching field, flagged false when no row
 * matches.
 */
using System;
using System.Collections.Generic;

namespace Act46FormsModel.BusinessObjects
{
    public class AhwPackageModel : IDisplayData
    {
        private readonly string geraetnummer;
        public AhwPackageModel(string dbpath, string dbname, string geraetnummer)
        {
            this.geraetnummer = geraetnummer;
            var model = new Model();
            model.SetUserDb(dbpath, dbname);
            ahwDatens = model.GetAhwDaten();
            // This must run after ahwDatens is assigned, because the indexing loop reads that
            // field.
            CreateDictionary(ahwDatens);
        }
        protected IList<AhwModel> ahwDatens = new List<AhwModel>();
        protected Dictionary<int, AhwModel> dicAhwDatens = new Dictionary<int, AhwModel>();
        private void CreateDictionary(IList<AhwModel> ahwModels)
        {
            // Clearing first means a repeat call rebuilds the index instead of adding to it.
            dicAhwDatens.Clear();
            foreach (var ahwModel in ahwDatens)
            {
                int key = 0;
                // A null GER_NR11 is not skipped: key stays 0, so that row is indexed under 0.
                // Text that fails to parse, such as "A12", skips the row.
                if (ahwModel.GER_NR11 != null && !int.TryParse(ahwModel.GER_NR11, out key))
                {
                    continue;
                }
                // For duplicate keys the first row is kept. For example, "7" and "007" both give
                // key 7, and only the earlier row is indexed.
                if (!dicAhwDatens.ContainsKey(key))
                {
                    dicAhwDatens.Add(key, ahwModel);
                }
            }
        }
        public int GetDatenCount()
        {
            if (ahwDatens != null)
            {
                return ahwDatens.Count;
            }
            // -1 marks a null list, which keeps it apart from an empty list, where the count is 0.
            return -1;
        }

        public global::BusinessObjects.DisplayData GetDisplayData(int objectId, string geraetenummer)
        {
            global::BusinessObjects.DisplayData displayData = null;
            string value = "";
            string name = "";
            // Each of the seven known ids picks a localized label. Any other id leaves name as "".
            switch (objectId)
            {
                case 268435457:
                    name = MultiLangResources.ml_string(3, "Name");
                    break;
                case 268435458:
                    name = MultiLangResources.ml_string(4, "Strasse");
                    break;
                case 268435459:
                    name = MultiLangResources.ml_string(5, "Ort");
                    break;
                case 268435460:
                    name = MultiLangResources.ml_string(6, "Etage");
                    break;
                case 268435461:
                    name = MultiLangResources.ml_string(7, "Raum");
                    break;
                case 268435462:
                    name = MultiLangResources.ml_string(8, "Gerätenummer");
                    break;
                case 268435463:
                    name = MultiLangResources.ml_string(9, "Stichtagswert");
                    break;
            }
            // -2 remains the key when geraetenummer is null or not numeric, because the exception
            // is swallowed. A row whose GER_NR11 is "-2" would still match it.
            int keyValue =-2;
            try
            {
                keyValue = int.Parse(geraetenummer);
            }
            catch (Exception){}

            AhwModel ahwModel;
            var result = dicAhwDatens.TryGetValue(keyValue, out ahwModel);
            if(result)
            {
                // The second switch uses the same ids as the label switch, so each label pairs
                // with one field. An unknown id with a matching row yields value "" and the flag
                // true.
                switch (objectId)
                {
                    case 268435457:
                        value = ahwModel.NAME;
                        break;
                    case 268435458:
                        value = ahwModel.STRASSE;
                        break;
                    case 268435459:
                        value = ahwModel.ORT;
                        break;
                    case 268435460:
                        value = ahwModel.LAGE;
                        break;
                    case 268435461:
                        value = ahwModel.RAUM;
                        break;
                    case 268435462:
                        value = ahwModel.GER_NR11;
                        break;
                    case 268435463:
                        value = ahwModel.ABL_WERT.ToString();
                        break;
                }
                // A row was found, so the last constructor argument is true.
                displayData = new global::BusinessObjects.DisplayData(objectId, name, value, "", "", true);
            }
            // With no matching row, value stays empty and the flag is false. Either way the result
            // carries the label chosen above.
            if (displayData == null)
            {
                displayData = new global::BusinessObjects.DisplayData(objectId, name, "", "", "", false);
            }
            else
            {
                displayData.Name = name;
            }
            return displayData;
        }
    }
}
