/*
 * Keeps named settings as strings in a hashtable, with a separate list that records the order in
 * which names were first added. Values enter through ClearKey, SetKey or CopyKey, which subclasses
 * override to keep extra data per key, and each of them raises Modified. Enums are stored as
 * integer text and other values as ToString output, so readers must parse the text back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Communications.Common
{
    [Serializable]
    public class DataDictionary : IChangeableData
    {
        private readonly Hashtable dataValueDictionary = new Hashtable();
        private readonly ArrayList dataValueNames = new ArrayList();
        private bool modified = false;

        protected DataDictionary()
        {
        }

        /// <summary>
        /// Return list of all defined properties and values type 
        /// </summary>
        public string[] Names
        {
            get
            {
                string[] retval = (string[])dataValueNames.ToArray(typeof(string));
                return retval;
            }
        }

        public void Add(string name)
        {
            // An existing name is left as it is, so Add never overwrites a stored value and never
            // lists a name twice.
            if (!dataValueDictionary.ContainsKey(name))
            {
                ClearKey(name);
                dataValueNames.Add(name);
            }
        }

        protected virtual void ClearKey(string key)
        {
            // A registered but cleared key holds an empty string, so Get returns empty for it and
            // null only for a name never registered.
            dataValueDictionary[key] = string.Empty;
            Modified = true;
        }

        protected virtual void SetKey(string key, object value)
        {
            if (value == null)
            {
                return;
            }

            if (!dataValueDictionary.ContainsKey(key))
            {
                dataValueNames.Add(key);
            }

            Type objectType = value.GetType();
            // Enums are stored as integer text through an unboxing cast to int, e.g.
            // EBaudRate.S9600 becomes "9600" and EParity.Odd becomes "1".
            if (objectType.IsEnum)
            {
                dataValueDictionary[key] = ((int)value).ToString();
            }
            else
            {
                dataValueDictionary[key] = value.ToString();
            }

            Modified = true;
        }

        protected virtual void CopyKey(string key, DataDictionary copy)
        {
            if (!dataValueDictionary.ContainsKey(key))
            {
                dataValueNames.Add(key);
            }

            dataValueDictionary[key] = copy.dataValueDictionary[key];
            Modified = true;
        }

        public void ClearValues()
        {
            var keys = dataValueDictionary.Keys;

            if (keys.Count > 0)
            {
                // Keys are copied to an array first because ClearKey writes into the same
                // hashtable, which would invalidate an enumerator over its live key collection.
                var arrKeys = new string[keys.Count];
                keys.CopyTo(arrKeys, 0);

                for (int i = 0; i < arrKeys.Length; i++)
                {
                    string key = arrKeys[i];
                    ClearKey(key);
                }
            }
        }

        /// <summary>
        /// With copyAll true every key of copy is copied and missing ones are added; with false
        /// only keys already present here are overwritten, e.g. copy holding A and B into one
        /// holding A updates A and ignores B.
        /// </summary>
        public void UpdateFrom(DataDictionary copy, bool copyAll)
        {
            var keys = copy.dataValueDictionary.Keys;
            var arrKeys = new string[keys.Count];
            keys.CopyTo(arrKeys, 0);

            for (int i = 0; i < arrKeys.Length; i++)
            {
                string key = arrKeys[i];
                if (copyAll || dataValueDictionary.ContainsKey(key))
                {
                    CopyKey(key, copy);
                }
            }
        }

        public bool ContainsKey(string key)
        {
            bool ret = dataValueDictionary.ContainsKey(key);

            return ret;
        }

        /// <summary>
        /// Helper method to return a translated name
        /// </summary>
        /// <param name="name">string to process</param>
        public virtual string GetTranslatedName(string name)
        {
            return name;
        }

        public string Get(string name)
        {
            return (string)dataValueDictionary[name];
        }

        public override string ToString()
        {
            string retVal = string.Empty;
            // Entries come out in hashtable order, not the order of Names, each written as "
            // key=value".
            foreach (DictionaryEntry pair in dataValueDictionary)
            {
                retVal += string.Format(" {0}={1}", pair.Key, pair.Value);
            }

            return retVal;
        }

        public object this[string name, bool createNewIfNotExist]
        {
            get { return dataValueDictionary[name]; }

            set
            {
                // The setter does nothing unless createNewIfNotExist is true, even for a key that
                // already exists; null values are also ignored.
                if (!createNewIfNotExist || value == null)
                    return;

                SetKey(name, value);
                Modified = true;
            }
        }
        public virtual bool Modified
        {
            get { return modified; }
            set { modified = value; }
        }

        public int Count
        {
            get { return dataValueDictionary.Count; }
        }
    }
}
