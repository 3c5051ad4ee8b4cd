/*
 * Holds one display entry: an id, a name, a value string with its unit, a reference date string
 * and a validity flag. Only Name and Value have setters, and valid is readonly, so the id, unit,
 * date and validity stay as the constructor set them. The int constants are public codes on the
 * class, and nothing in the class itself links them to Id.
 */
using System;

namespace BusinessObjects {
    public class DisplayData {
        private int id;
        private String name;
        private String value;
        private String measureUnit;
        /// <summary>
        /// The date is kept as a string and never parsed here, so its format is whatever the caller
        /// supplies.
        /// </summary>
        private String statisticDate;
        private readonly bool valid;

        /// <summary>
        /// Bezeichnungstyp
        /// </summary>
        public const int NAME = 0x10000001;
        public const int STRASSE = 0x10000002;
        public const int ORT = 0x10000003;
        public const int ETAGE = 0x10000004;
        public const int RAUM = 0x10000005;
        public const int GERAETENUMMER = 0x10000006;
        /// <summary>
        /// Wert zum Stichtag
        /// </summary>
        public const int STICHTAGSWERT = 0x10000007;

        public DisplayData(int id, String name, String value, String measureunit, String statisticDate, bool valid) {
            this.id = id;
            this.name = name;
            this.value = value;
            this.measureUnit = measureunit;
            this.statisticDate = statisticDate;
            this.valid = valid;
        }

        public int Id {
            get { return id; }
        }
        public String Name {
            get { return name; }
            set { this.name = value; }
        }
        public String Value {
            get { return value; }
            // In this setter the keyword value hides the field, so this.value is required. The
            // getter has no such parameter, so its bare value reads the field.
            set { this.value = value; }
        }
        public String MeasureUnit {
            get { return measureUnit; }
        }
        public String StatisticDate {
            get { return statisticDate; }
        }
        public bool Valid {
            get { return valid; }
        }
    }
}
