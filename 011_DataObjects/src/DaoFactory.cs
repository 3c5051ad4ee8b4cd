/*
 * Declares the data-access objects that a storage backend must supply, one property per entity, so
 * callers depend only on interfaces.
 */
namespace DataObjects
{
    /// <summary>
    /// Concrete subclasses decide whether each getter returns a shared instance or a new one.
    /// </summary>
    public abstract class DaoFactory
    {
        public abstract IUserDao UserDao { get; }
        public abstract IRoleDao RoleDao { get; }
        public abstract ICurrentUserRoleDao CurrentUserRole { get; }
        public abstract IUsersRolesDao UsersRoles { get; }
        public abstract IAhwDao AhwDao { get; }

        public abstract IMobDao MobDao { get; }

        public abstract IPlantDao PlantDao { get; }

        public abstract IMultiMergeFileNameDao MultiMergeFileNameDao { get; }

        public abstract IMbusValueDao MbusValueDao { get; }

        public abstract IMobMappingDao MobMappingDao { get; }

        public abstract IRawDataDao RawDatenDao { get; }
    }
}
