using Meldanix.Services;
using Meldanix.Types;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// The service classes' common reading of request element properties (part 104).
    /// </summary>
    public class ServiceClassSkeletonTests
    {
        [Fact]
        public void ABooleanPropertyIsReadAsItsValue()
        {
            var element = new Element();
            element.SetProperty("centricity", false);

            Assert.False(new UtilityService().GetPropertyFromElement(element, "centricity", true));
        }
    }
}
