using System.Globalization;
using System.Linq;
using System.Threading;
using Meldanix.WorkView.Core;
using Xunit;

namespace Meldanix.Tests.WorkView
{
    /// <summary>
    /// The reading of a calculated attribute's formula into the tokens it is evaluated from.
    /// </summary>
    public class FormulaTests
    {
        [Fact]
        public void ADecimalLiteralKeepsItsValueUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(new object[] { 1.5 }, EquationManifest.ToPostfix("1.5").ToArray());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
