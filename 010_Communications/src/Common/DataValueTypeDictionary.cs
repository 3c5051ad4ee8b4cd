/*
 * Extends the string dictionary with a parallel table recording, per key, the type name of the
 * last value set, kept in step by overriding ClearKey, SetKey and CopyKey. Cleared keys get an
 * empty type name, and copied keys take the source's type name when the source is also of this
 * kind.
 */
using System;
using System.Collections;

namespace Communications.Common
{
    [Serializable]
    public class DataValueTypeDictionary : DataDictionary, INamedListWithType
    {
        private readonly Hashtable dataTypeDictionary = new Hashtable();

        protected override void ClearKey(string key)
        {
            base.ClearKey(key);
            dataTypeDictionary[key] = string.Empty;
        }

        protected override void SetKey(string key, object value)
        {
            base.SetKey(key, value);
            if (value != null)
            {
                // Type.ToString gives the full type name; nested enums show a plus sign between
                // outer and inner type.
                dataTypeDictionary[key] = value.GetType().ToString();
            }
        }

        protected override void CopyKey(string key, DataDictionary copy)
        {
            base.CopyKey(key, copy);

            var dvToClone = copy as DataValueTypeDictionary;
            if (dvToClone != null)
            {
                dataTypeDictionary[key] = dvToClone.dataTypeDictionary[key];
            }
        }

        /// <summary>
        /// Obtiene el valor de una propiedad
        /// </summary>
        /// <param name="name">nombre de la propiedad </param>
        /// <param name="objType">tipo de la propiedad</param>
        /// <returns></returns>
        public string Get(string name, out string objType)
        {
            objType = (string)dataTypeDictionary[name];
            return Get(name);
        }

        public object this[string name]
        {
            set
            {
                // Only registered names are updated; unknown names and null values are ignored
                // without error.
                if (!ContainsKey(name) || value == null)
                    return;

                SetKey(name, value);
                Modified = true;
            }
        }
    }
}
