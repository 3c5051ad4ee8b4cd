/*
 * Reads MOB_Daten rows and turns them into MobMapping objects through MakeMobsMappings and
 * MakeMobMapping. Most queries inner-join MBUS_VALUE_MAPPING on Object_ID = ID to add English and
 * German names, so rows whose Object_ID has no mapping entry are not returned. Two methods also
 * fold the ordered rows into DevicePackage objects, one for each run of equal Object_Package_ID,
 * collected in a DevicePackageList. As in the other DAO classes, SQL is built as text and run
 * through the static Db helper.
 */
namespace DataObjects.AdoNet.SqlCe {
	using System; 
	using System.Collections.Generic;
	using System.Linq;
	using System.Data; 
	using System.Text;
	
	using BusinessObjects;
	using DataObjects;
	
	internal class SqlCeMobMappingDao : IMobMappingDao {
        /// <summary>
        /// (mit mapping des value_names siehe csv-datei) RDs werden nicht gemappt weil 12 byte laenge sind
        /// </summary>
        /// <returns></returns>
        public IList<MobMapping> GetMobDatenWtzMb() {
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select MOB_Daten.*, MBUS_VALUE_MAPPING.EnglischName, MBUS_VALUE_MAPPING.GermanName ");
            sql.Append(" FROM MOB_Daten INNER JOIN ");
            sql.Append(" MBUS_VALUE_MAPPING ON MOB_Daten.Object_ID = MBUS_VALUE_MAPPING.ID ");
            // Only rows with Device_Typ = 1. Ordering by package keeps each package's rows
            // adjacent, which the grouping in DevicePackageGetMobDatenWtzMb depends on.
            sql.Append(" Where MOB_Daten.Device_Typ = 1 ");
            sql.Append(" ORDER BY Object_Package_ID,Object_ID ");
			DataTable dt = Db.GetDataTable(sql.ToString());
            return MakeMobsMappings(dt);
        }
        /// <summary>
		/// Get the list of all Devices (Every Device is a List of MobMapping)
		/// </summary>
		/// <returns></returns>
		public IList<MobMapping> GetMobDatenDevices() 
		{
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select MOB_Daten.*, MBUS_VALUE_MAPPING.EnglischName, MBUS_VALUE_MAPPING.GermanName ");
            sql.Append(" FROM MOB_Daten INNER JOIN ");
            sql.Append(" MBUS_VALUE_MAPPING ON MOB_Daten.Object_ID = MBUS_VALUE_MAPPING.ID ");
            sql.Append(" Where MOB_Daten.Device_Typ = 0 ");
            sql.Append(" ORDER BY Object_Package_ID,Object_ID ");
			DataTable dt = Db.GetDataTable(sql.ToString());
            return MakeMobsMappings(dt);
		}
		/// <summary>
		/// Get the mob mapping data of a device
		/// </summary>
		/// <param name="geraetenummer"></param>
		/// <returns></returns>
		public MobMapping GetMobPackageIdByGeraetenummer(String geraetenummer)
		{
			StringBuilder sql = new StringBuilder();
			sql.Append(" Select MOB_Daten.*, MBUS_VALUE_MAPPING.EnglischName, MBUS_VALUE_MAPPING.GermanName ");
			sql.Append(" FROM MOB_Daten INNER JOIN ");
			sql.Append(" MBUS_VALUE_MAPPING ON MOB_Daten.Object_ID = MBUS_VALUE_MAPPING.ID ");
			sql.Append(" Where MOB_Daten.Device_Typ = 0 ");
			// This matches any Device_Typ 0 row whose Value equals the given number, whatever its
			// Value_Name.
			sql.Append(" AND MOB_Daten.Value = " + Db.Escape(geraetenummer));
			sql.Append(" ORDER BY Object_ID ");
			DataRow r = Db.GetDataRow(sql.ToString());
			// Only one row is converted. If no row matches, the method returns null instead of an
			// empty object.
			if (r == null)
				return null;
			return MakeMobMapping(r);
		}
		// ----------------------------------------------------------------------
		public IList<MobMapping> GetMobDeviceDatasByPackageId(int packageid) 
		{
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select MOB_Daten.*, MBUS_VALUE_MAPPING.EnglischName, MBUS_VALUE_MAPPING.GermanName ");
            sql.Append(" FROM MOB_Daten INNER JOIN ");
            sql.Append(" MBUS_VALUE_MAPPING ON MOB_Daten.Object_ID = MBUS_VALUE_MAPPING.ID ");
            sql.Append(" Where MOB_Daten.Device_Typ = 0 ");
            // packageid is an int, so only digits are appended.
            sql.Append(" AND MOB_Daten.Object_Package_ID = " + packageid);
            sql.Append(" ORDER BY Object_Package_ID,Object_ID ");
			DataTable dt = Db.GetDataTable(sql.ToString());
			return MakeMobsMappings(dt);
		}
        public IList<MobMapping> GetDeviceDataByGeraetenummer(string geraetenummer)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("SELECT     MOB_Daten.MOB_Daten_ID, MOB_Daten.AHW_ID, ");
            sql.Append(" MOB_Daten.Object_Package_ID, MOB_Daten.Object_ID, MOB_Daten.Object_Typ, ");
            sql.Append(" MOB_Daten.Device_Typ, MOB_Daten.Value, MOB_Daten.Value_Name, ");
            sql.Append(" MOB_Daten.Valid, MOB_Daten.Locale, MOB_Daten.Measure_Unit, ");
            sql.Append(" MOB_Daten.Object_Storage, MOB_Daten.Listen_Name, ");
            sql.Append(" MBUS_VALUE_MAPPING.EnglischName, MBUS_VALUE_MAPPING.GermanName");
            sql.Append(" FROM         MOB_Daten INNER JOIN ");
            sql.Append("   MBUS_VALUE_MAPPING ON MOB_Daten.Object_ID = MBUS_VALUE_MAPPING.ID");
            // The subquery finds the packages that hold a Device_Typ 0 row with Object_ID 16390
            // and the given value. The outer query returns all mapped rows of those packages,
            // ordered by row key.
            sql.Append(" WHERE     (MOB_Daten.Device_Typ = 0) AND (MOB_Daten.Object_Package_ID IN ");
            sql.Append("   (SELECT  Object_Package_ID ");
            sql.Append("   FROM  MOB_Daten AS MOB_Daten_1 ");
            sql.Append("   WHERE (Device_Typ = 0) AND (Value = " + Db.Escape(geraetenummer) + ") AND (Object_ID = 16390)))");
            sql.Append(" ORDER BY MOB_Daten.MOB_Daten_ID");
            DataTable dt = Db.GetDataTable(sql.ToString());
            return MakeMobsMappings(dt);
        }
        public DevicePackageList DevicePackageGetMobDatenWtzMb()
        {
            DevicePackageList devpl = new DevicePackageList();
            StringBuilder sql = new StringBuilder();
            sql.Append(" Select MOB_Daten.*, MBUS_VALUE_MAPPING.EnglischName, MBUS_VALUE_MAPPING.GermanName ");
            sql.Append(" FROM MOB_Daten INNER JOIN ");
            sql.Append(" MBUS_VALUE_MAPPING ON MOB_Daten.Object_ID = MBUS_VALUE_MAPPING.ID ");
            sql.Append(" Where MOB_Daten.Device_Typ = 1 ");
            sql.Append(" ORDER BY Object_Package_ID,Object_ID ");
            DataTable dt = Db.GetDataTable(sql.ToString());

            IList<MobMapping> mobMappings = MakeMobsMappings(dt);
            // unwandeln in device package list
            int id = -1;
            DevicePackage devP = null;
            foreach (MobMapping mappingMob in mobMappings)
            {
                int cur_id = mappingMob.Object_Package_ID;
                if (cur_id != id)
                {
                    DevicePackage.EDeviceType deviceType = DevicePackage.EDeviceType.CollectorDevice;
                    // A package's type comes from its first row: Device_Typ false gives
                    // StandardDevice, and true gives CollectorDevice.
                    if (mappingMob.Device_Typ == false)
                        deviceType = DevicePackage.EDeviceType.StandardDevice;
                    else
                        deviceType = DevicePackage.EDeviceType.CollectorDevice;

                    // The previous package is closed with AddFinished before the next one opens,
                    // and the last package is closed after the loop.
                    if (null != devP)
                        devP.AddFinished();
                    devP = new DevicePackage(deviceType);
                    devpl.Add(devP);
                }
                if (null != devP)
                    devP.Add(mappingMob);
                id = cur_id;
            }
            if (null != devP)
                devP.AddFinished();

            // remove duplicated package ids (first package id is zero and second has the value ... remove the first)
            Dictionary<int, DevicePackage> ht = new Dictionary<int, DevicePackage>();
            foreach (DevicePackage devpack in devpl)
            {
                if (ht.ContainsKey(devpack.DeviceNumber))
                {
                    DevicePackage current = ht[devpack.DeviceNumber];
                    if (devpack.ObjectPackageId > current.ObjectPackageId)
                        ht[devpack.DeviceNumber] = devpack;
                }
                else
                {
                    ht[devpack.DeviceNumber] = devpack;
                }
            }

            // rebuild the list
            devpl.Clear();
            foreach (var item in ht)
            {
                devpl.Add(item.Value);
            }

            return devpl;
        }
        public DevicePackageList DevicePackageGetAllDevices()
        {
            DevicePackageList devpl = new DevicePackageList();
            StringBuilder sql = new StringBuilder();
            // There is no join here, so the name columns are absent, rows without a mapping entry
            // are included, and MakeMobMapping fills both names with "".
            sql.Append(" Select * ");
            sql.Append(" FROM MOB_Daten ");
            sql.Append(" ORDER BY OBJECT_PACKAGE_ID ASC ");
            DataTable dt = Db.GetDataTable(sql.ToString());

            IList<MobMapping> mobMappings = MakeMobsMappings(dt);
            // unwandeln in device package list
            int id = -1;
            DevicePackage devP = null;
            foreach (MobMapping mappingMob in mobMappings)
            {
                int cur_id = mappingMob.Object_Package_ID;
                if (cur_id != id)
                {
                    DevicePackage.EDeviceType deviceType = DevicePackage.EDeviceType.CollectorDevice;
                    if (mappingMob.Device_Typ == false)
                        deviceType = DevicePackage.EDeviceType.StandardDevice;
                    else
                        deviceType = DevicePackage.EDeviceType.CollectorDevice;

                    if (null != devP)
                        devP.AddFinished();
                    devP = new DevicePackage(deviceType);
                    devpl.Add(devP);
                }
                if (null != devP)
                    devP.Add(mappingMob);
                id = cur_id;
            }
            if (null != devP)
                devP.AddFinished();

            return devpl;
        }
		// ----------------------------------------------------------------------
		private IList<MobMapping> MakeMobsMappings(DataTable dt) 
		{
			IList<MobMapping> liste = new List<MobMapping>();
			foreach(DataRow r in dt.Rows) {
			    MobMapping map = MakeMobMapping(r);
				liste.Add(map);
			}
			return liste;
		}
		// ----------------------------------------------------------------------
		private MobMapping MakeMobMapping(DataRow row) {
			// The parsing rules match MakeMob: each column is parsed from its text, and DBNull or
			// non-boolean text makes the parse throw.
			int MOB_Daten_ID	= int.Parse(row["MOB_Daten_ID"].ToString());
            int AHW_ID = int.Parse(row["AHW_ID"].ToString());
			int Object_Package_ID = int.Parse(row["Object_Package_ID"].ToString());
			string Object_ID = row["Object_ID"].ToString();
			bool Object_Typ = bool.Parse(row["Object_Typ"].ToString());
			bool Device_Typ = bool.Parse(row["Device_Typ"].ToString());
			string Value = row["Value"].ToString();
			string Value_Name = row["Value_Name"].ToString();
			bool Valid = bool.Parse(row["Valid"].ToString());
			string Locale = row["Locale"].ToString();
			string Measure_Unit = row["Measure_Unit"].ToString();
			string Object_Storage = row["Object_Storage"].ToString();
			string Listen_Name = row["Listen_Name"].ToString();
			// Checking for the column lets queries without the join reuse this method and get
			// empty names.
			string GermanName = row.Table.Columns.Contains("GermanName") ? row["GermanName"].ToString() : "";
			string EnglischName = row.Table.Columns.Contains("EnglischName") ? row["EnglischName"].ToString() : "";
			return new MobMapping(MOB_Daten_ID,AHW_ID,Object_Package_ID,Object_ID,Object_Typ,Device_Typ,Value,Value_Name,
				Valid,Locale,Measure_Unit,Object_Storage,Listen_Name,EnglischName,GermanName);
		}
	}
}
