/*
 * Returns the data-access factory for a provider name; every name, including null, yields the SQL
 * CE factory.
 */
namespace DataObjects
{
    public class DaoFactories
    {
        public static DaoFactory GetFactory(string dataprovider) {
            switch (dataprovider) {
                case "ADO.NET.SqlCeServer":
                    return new AdoNet.SqlCe.SqlCeDaoFactory();                  
                // Unknown names fall back to SQL CE instead of throwing.
                default:
                    return new AdoNet.SqlCe.SqlCeDaoFactory(); 
            }
        }
    }
}
