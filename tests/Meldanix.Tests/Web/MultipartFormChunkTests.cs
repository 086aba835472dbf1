using System.Collections.Specialized;
using System.IO;
using System.Text;
using Meldanix.MultipartForm;
using Xunit;

namespace Meldanix.Tests.Web
{
    /// <summary>
    /// Part 072's multipart reader fed a request body in the chunks that network reads hand it.
    /// </summary>
    public class MultipartFormChunkTests
    {
        [Fact]
        public void APartIsReadWhenAChunkEndsAtTheBoundaryLineOrBetweenCarriageReturnAndLineFeed()
        {
            // The boundary is quoted in the request's Content-Type, as the standard allows.
            var reader = new MPFParseToken(new NameValueCollection { { "Content-Type", "multipart/form-data; boundary=\"XyZ\"" } });
            try
            {
                foreach (string chunk in new[] { "--XyZ\r\n", "Content-Length: 3\r", "\n\r\nabc\r\n--XyZ--\r\n" })
                {
                    MPFStateReader.ProcessCurrentData(ref reader, Encoding.ASCII.GetBytes(chunk));
                }
                Assert.Equal(MPFParseToken.ReaderState.Complete, reader.State);
            }
            finally
            {
                reader.Dispose();
            }
            string path = reader.CurrentPart.CachedFileLocation;
            Assert.Equal("abc", File.ReadAllText(path));
            File.Delete(path);
        }
    }
}
