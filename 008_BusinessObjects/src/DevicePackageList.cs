/*
 * Keeps device packages in reading order and stamps each with its zero-based index as Position.
 */
using System.Collections.Generic;

namespace BusinessObjects
{
	public class DevicePackageList : List<DevicePackage>
	{
		public DevicePackageList()
			: base()
		{ 
		}

		public void Add(DevicePackage item)
		{
			// Ordering of devices (connection or dongle sort)!!!
			item.Position = Count;
			base.Add(item);
		}
	}
}
