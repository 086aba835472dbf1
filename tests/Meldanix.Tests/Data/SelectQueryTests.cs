using FenteLor;
using Meldanix.Data.StaticQuery;
using Xunit;

namespace Meldanix.Tests.Data
{
    public class SelectQueryTests
    {
        [Fact]
        public void AQueryBindsNoParametersWhenAnySubQueryNeedsLiterals()
        {
            var literal = Select.Columns(processinglog.Columns.BATCHNUM).From<processinglog>().EndQuery;
            literal.SuppressParameterization = true;
            var query = Select.Columns(processinglog.Columns.PROCESSINGLOGNUM).From<processinglog>()
                .Where.Column(processinglog.Columns.BATCHNUM).InQuery(literal)
                .And.Column(processinglog.Columns.USERNUM).InQuery(Select.Columns(processinglog.Columns.USERNUM).From<processinglog>().EndQuery)
                .EndQuery;
            Assert.True(query.SuppressParameterization);
        }
    }
}
