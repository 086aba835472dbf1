/*
 * Checks that the NNN.NN mask pads the two-digit value 12 with a leading zero to three integer
 * digits, giving 012.00.
 */
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class StatementObjectFieldFormatTests
    {
        [Fact]
        public void PatternMaskPadsDataShorterThanTheIntegerWidth()
        {
            var format = new StatementObjectFieldFormat(null);

            Assert.Equal("012.00", format.FormatValue("12", "%no&mk=2&mt=NNN.NN"));
        }
    }
}
