/*
 * Declares the read operations for MobMapping data: full lists, lookups by Geraetenummer or
 * package id, and DevicePackageList results for all devices or for the WtzMb selection.
 */
using System.Collections.Generic;
using BusinessObjects;

namespace DataObjects
{
	/// <summary>
	/// Schnittstelle für den Zugriff auf MobMapping in der Datenbank
	/// </summary>
	public interface IMobMappingDao
	{
        IList<MobMapping> GetMobDatenWtzMb();
        IList<MobMapping> GetMobDatenDevices();

        MobMapping GetMobPackageIdByGeraetenummer(string geraetenummer);

        IList<MobMapping> GetMobDeviceDatasByPackageId(int packageid);

        IList<MobMapping> GetDeviceDataByGeraetenummer(string geraetenummer);

        DevicePackageList DevicePackageGetAllDevices();


        DevicePackageList DevicePackageGetMobDatenWtzMb();

    }
}
