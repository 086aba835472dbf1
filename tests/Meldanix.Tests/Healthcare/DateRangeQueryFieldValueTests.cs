using System;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.QueryFields;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// A preset date range reaches back from today by the number of days its name gives.
    /// </summary>
    public class DateRangeQueryFieldValueTests
    {
        [Theory]
        [InlineData(DateRangeQueryFieldType.Last60Days, 60)]
        [InlineData(DateRangeQueryFieldType.Last120Days, 120)]
        public void APresetRangeStartsItsNumberOfDaysBeforeToday(DateRangeQueryFieldType type, int days)
        {
            var value = new DateRangeQueryFieldValue { Type = type };

            Assert.Equal(DateTime.Now.Date.AddDays(-days), value.FromDate.Value.Date);
            Assert.Equal(DateTime.Now.Date, value.ToDate.Value.Date);
        }
    }
}
