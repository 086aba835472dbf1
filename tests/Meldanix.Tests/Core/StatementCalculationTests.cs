/*
 * Checks that a CAL substitution opening with a function call is evaluated. asin(1)*2 is pi, which
 * formats as 3.14. The expected text uses the same "0.00" format, so the culture's decimal
 * separator matches.
 */
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class StatementCalculationTests
    {
        [Fact]
        public void ACalculationStartingWithAFunctionCallsIt()
        {
            var stmtObject = new StatementObject { SubstitutionText = "{CAL asin(1)*2}" };
            string result = null;

            new StatementObjectFunctionProcessor(null).ProcessSingleObject(stmtObject, null, null, null, null, ref result, true);

            Assert.Equal(3.14.ToString("0.00"), result);
        }
    }
}
