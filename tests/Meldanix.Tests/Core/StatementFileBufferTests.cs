/*
 * Reads a stream of 'a' characters through GetBufferChar, which returns 0 for each character and
 * -1 at the end. The cases use a size equal to the text length (3) and a size a little above it
 * (5004 for 5000).
 */
using System.IO;
using System.Text;
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class StatementFileBufferTests
    {
        [Theory]
        [InlineData(3, 3)]
        [InlineData(5000, 5004)]
        public void EveryCharacterIsReadAndThenTheEndIsReported(int length, int size)
        {
            var buffer = new StatementFileBuffer();
            buffer.Initialize(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(new string('a', length)))), 0, size);

            char c = ' ';
            int read = 0, rc;
            while ((rc = buffer.GetBufferChar(ref c)) == 0)
                read++;

            Assert.Equal(length, read);
            Assert.Equal(-1, rc);
        }
    }
}
