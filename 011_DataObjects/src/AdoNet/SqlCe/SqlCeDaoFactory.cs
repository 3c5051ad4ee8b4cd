/*
 * Supplies the SQL CE implementation of each data access interface by overriding the DaoFactory
 * properties.
 */
namespace DataObjects.AdoNet.SqlCe
{
    /// <summary>
    /// Factory for the SQL CE data access objects (see DaoFactories.GetFactory).
    /// </summary>
    public class SqlCeDaoFactory : DaoFactory
    {
        /// <summary>
        /// Each property creates a new object on every read. SqlCeAhwDao, SqlCeCurrentUserRoleDao
        /// and SqlCeMbusValueDao hold no fields and work through the static Db, so a fresh instance
        /// carries no state over.
        /// </summary>
        public override IUserDao UserDao { get { return new SqlCeUserDao(); } }
        public override IRoleDao RoleDao { get { return new SqlCeRoleDao(); } }
        public override ICurrentUserRoleDao CurrentUserRole { get { return new SqlCeCurrentUserRoleDao(); } }
        public override IUsersRolesDao UsersRoles { get { return new SqlCeUsersRolesDao(); } }
        public override IAhwDao AhwDao { get { return new SqlCeAhwDao(); } }
        public override IMobDao MobDao { get { return new SqlCeMobDao(); } }
        public override IPlantDao PlantDao { get { return new SqlCePlantDao(); } }
        public override IMultiMergeFileNameDao MultiMergeFileNameDao { get { return new SqlCeMultiMergeFileNameDao(); } }
        public override IMbusValueDao MbusValueDao { get { return new SqlCeMbusValueDao(); } }
        public override IMobMappingDao MobMappingDao { get { return new SqlCeMobMappingDao(); } }
        public override IRawDataDao RawDatenDao { get { return new SqlCeRawDao(); } }
    }
}
