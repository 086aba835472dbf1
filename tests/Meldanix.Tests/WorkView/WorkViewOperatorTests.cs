using Meldanix.Common.WorkView;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The reading of a constraint's operator from the text that filters, reports and
    /// calculated attributes give.
    /// </summary>
    public class WorkViewOperatorTests
    {
        [Fact]
        public void AnOperatorIsReadFromItsCodeAsFromItsText()
        {
            Assert.Equal(wvOperator.Equal, WorkViewUtility.StringOperatorToWvOperator("0"));
            Assert.Equal(wvOperator.Soundex, WorkViewUtility.StringOperatorToWvOperator("6"));
            Assert.Equal(wvOperator.Like, WorkViewUtility.StringOperatorToWvOperator("7"));
            Assert.Equal(wvOperator.In, WorkViewUtility.StringOperatorToWvOperator("11"));
            Assert.Equal(wvOperator.Like, WorkViewUtility.StringOperatorToWvOperator("LIKE"));
            Assert.Equal(wvOperator.Equal, WorkViewUtility.StringOperatorToWvOperator("=="));
        }
    }
}
