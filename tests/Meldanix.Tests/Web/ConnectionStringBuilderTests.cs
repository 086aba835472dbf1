using System.Data.SqlClient;
using Meldanix.Applications.Web.ConnectionStrings;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// The site's connection string builders, as the management console rewrites a data source
    /// that it read from Web.config.
    /// </summary>
    public class ConnectionStringBuilderTests
    {
        [Theory]
        [InlineData("System.Data.SqlClient")]
        [InlineData("Oracle.ManagedDataAccess.Client")]
        public void AQuotedPasswordWithASemicolonIsWrittenBackWhole(string provider)
        {
            OnbaseConnectionStringBuilder builder = OnbaseConnectionStringFactory.GetConnectionString("OnBase", provider);

            string written = builder.CreateConnectionString("Data Source=db1;User Id=hsi;Password=\"pa;ss\"").Settings.ConnectionString;

            Assert.Equal("pa;ss", new SqlConnectionStringBuilder(written).Password);
        }
    }
}
