/*
 * Gives the rest of the program static access to every data-access object by forwarding each
 * property to one factory chosen at class initialization.
 */
namespace DataObjects
{
	public static class DataAccess
	{
		/// <summary>
		/// Created once, on first use of the class, from a fixed provider name, so every caller
		/// shares this factory; switching backend means changing this string or GetFactory.
		/// </summary>
		private static readonly DaoFactory factory = DaoFactories.GetFactory("ADO.NET.SqlCeServer");

		/// <summary>
		/// Each getter simply forwards to the factory, so object lifetime follows the concrete
		/// factory's behaviour.
		/// </summary>
		public static IUserDao UserDao {
			get { return factory.UserDao; }
		}
		public static IRoleDao RoleDao {
			get { return factory.RoleDao; }
		}
		public static ICurrentUserRoleDao CurrentUserRole {
			get { return factory.CurrentUserRole; }
		}
		public static IUsersRolesDao UsersRoles {
			get { return factory.UsersRoles; }
		}
        public static IAhwDao AhwDao {
            get { return factory.AhwDao; }
        }

        public static IMobDao MobDao {
            get { return factory.MobDao; }
        }

        public static IPlantDao PlantDao {
            get { return factory.PlantDao; }
        }

        public static IMbusValueDao MbusValueDao {
            get { return factory.MbusValueDao; }
        }

        public static IMobMappingDao MobMappingDao {
            get { return factory.MobMappingDao; }
        }

        public static IRawDataDao RawDatenDao {
            get { return factory.RawDatenDao; }
        }

        public static IMultiMergeFileNameDao MultiMergeFileNameDao {
            get { return factory.MultiMergeFileNameDao; }
        }
	}
}
