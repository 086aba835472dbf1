using System.Globalization;
using System.Threading;
using Meldanix.Tests.Workflow;
using Meldanix.WorkView;
using Meldanix.WorkView.Core;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The values of an object's attributes: their database form and the lists that gather them.
    /// </summary>
    public class AttributeValueTests
    {
        [Fact]
        public void ADecimalIsStoredWithADotUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var value = new AttributeValueDecimal(null, Fakes.Of<IAttribute>((name, args) => name == "get_DataLen" ? (object)2L : null), null);
                value.RawValue = 1.5m;
                Assert.Equal("1.50", value.DBValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

    }
}
