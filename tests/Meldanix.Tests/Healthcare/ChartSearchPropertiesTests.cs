/*
 * Checks that HasItems is true when the facility is left at the drop-down's Select value and total
 * charges of 100 are set.
 */
using Meldanix.Core.MedicalRecords;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    public class ChartSearchPropertiesTests
    {
        [Fact]
        public void ACriterionAfterADropDownLeftAtSelectCounts()
        {
            var properties = new ChartSearchProperties
            {
                FacilityID = (long)DropDownOptionType.Select,
                TotalCharges = 100m,
            };

            Assert.True(properties.HasItems());
        }
    }
}
