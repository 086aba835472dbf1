using System.Collections.Generic;
using FenteLor;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Configuration
{
    /// <summary>
    /// The configuration repository's portfolio relation service (017), which the program's
    /// container gets from ConfigurationProviderInitializer and the workflow task configuration
    /// readers ask for ad hoc relations.
    /// </summary>
    public class PortfolioRelationServiceTests
    {
        /// <summary>
        /// The rows the workflow's reader cache hands the service.
        /// </summary>
        private class RowsCache : IPortfolioRelationServiceCache
        {
            public Dictionary<long, portfoliorelation> Relations = new Dictionary<long, portfoliorelation>();
            public Dictionary<long, IEnumerable<portfoliorelmapping>> Mappings = new Dictionary<long, IEnumerable<portfoliorelmapping>>();

            public IReadOnlyDictionary<long, portfoliorelation> GetPortfolioRelationDataObjectsMap() => Relations;

            public IReadOnlyDictionary<long, IEnumerable<portfoliorelmapping>> GetPortfolioRelationMappingDataObjectsMap() => Mappings;
        }

        [Fact]
        public void TheProgramsServiceReadsAnAdHocRelationFromTheCachedRowsAndSerializesItWithItsMappings()
        {
            var service = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IPortfolioRelationService>();
            var cache = new RowsCache();
            cache.Relations[12] = new portfoliorelation { portfoliorelnum = 12, relationname = "Claim letters", flags = (long)PortfolioRelationFlags.AdHocPortfolioRelation };
            cache.Relations[13] = new portfoliorelation { portfoliorelnum = 13, relationname = "No mappings" };
            cache.Mappings[12] = new[] { new portfoliorelmapping { portfoliorelnum = 12, sourcemappingvalue = "Claim #", destmappingid = 104 } };

            var relation = service.GetPortfolioRelation(12, cache);

            Assert.True(relation.IsAdHocPortfolioRelation);
            Assert.Equal("Claim letters", relation.Name);
            Element element = relation.ToElement();
            Assert.Equal("Claim letters", element["relationname"]);
            var mapping = Assert.Single((ElementList)element["Mappings"]);
            Assert.Equal("Claim #", mapping["SourceMappingValue"]);
            Assert.Equal(104L, mapping["DestMappingID"]);

            // A relation with no mapping rows still reads, with no mappings; no relation (0) or an
            // unknown one gives none.
            var bare = service.GetPortfolioRelation(13, cache);
            Assert.False(bare.IsAdHocPortfolioRelation);
            Assert.Empty((ElementList)bare.ToElement()["Mappings"]);
            Assert.Null(service.GetPortfolioRelation(0, null));
            Assert.Null(service.GetPortfolioRelation(14, cache));
        }
    }
}
