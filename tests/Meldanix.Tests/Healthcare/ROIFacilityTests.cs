/*
 * Checks that an ROIFacility's RespectBusinessCalendar is false when Flags holds
 * IGNORE_BUSINESS_CALENDAR and true when it holds no flag.
 */
using Meldanix.Core.MedicalRecords.ROI;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    public class ROIFacilityTests
    {
        [Theory]
        [InlineData(ROIFacilityFlags.IGNORE_BUSINESS_CALENDAR, false)]
        [InlineData(ROIFacilityFlags.None, true)]
        public void TheBusinessCalendarIsRespectedUnlessTheFacilityIgnoresIt(ROIFacilityFlags flags, bool respected)
        {
            var facility = new ROIFacility { Flags = (long)flags };

            Assert.Equal(respected, facility.RespectBusinessCalendar);
        }
    }
}
