/*
 * Registers Entity Framework's SQL Server provider services for the System.Data.SqlClient provider
 * name through code-based configuration.
 */
using System.Data.Entity;
using System.Data.Entity.SqlServer;

namespace POCO
{
    public class EPOSEntityConfig:DbConfiguration
    {
        public EPOSEntityConfig()
        {
            SetProviderServices("System.Data.SqlClient", SqlProviderServices.Instance);
        }
    }
}
