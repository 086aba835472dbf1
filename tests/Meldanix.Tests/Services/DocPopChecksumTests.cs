using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Meldanix.Applications.Web.Security;
using Xunit;

namespace Meldanix.Tests.Services
{
    /// <summary>
    /// ChecksumCreator: the checksum that secures DocPop links (workflow's TextFormatter, the
    /// CANVAS document service, the document CSV writer).
    /// </summary>
    public class DocPopChecksumTests
    {
        private static string Hex(byte[] bytes) => string.Concat(bytes.Select(b => b.ToString("x2")));

        [Fact]
        public void ALinksChecksumCoversOnlyItsDocumentIdWithTheChosenAlgorithm()
        {
            const string key = "VirtualDirectoryKey";
            string hmac;
            using (var hash = new HMACSHA256(Encoding.ASCII.GetBytes(key)))
            {
                hmac = Hex(hash.ComputeHash(Encoding.ASCII.GetBytes("1234")));
            }
            string md5;
            using (var hash = MD5.Create())
            {
                md5 = Hex(hash.ComputeHash(Encoding.ASCII.GetBytes(key + ":1234")));
            }

            // The server address and an old checksum in the link are left out of the value.
            var link = new ChecksumCreator("http://server/AppNet/docpop/docpop.aspx?docid=1234&chksum=abc123&clienttype=html", key);
            Assert.Equal(hmac, link.CreateChecksum());
            Assert.Equal(hmac, new ChecksumCreator(1234, key).CreateChecksum(3));
            Assert.Equal(md5, link.CreateChecksum(1));

            // A query without a document id is checksummed whole.
            Assert.Equal(new ChecksumCreator("KT101_0_0_0=42", key).CreateChecksum(),
                new ChecksumCreator("KT101_0_0_0=42&chksum=abc123", key).CreateChecksum());

            Assert.Throws<ApplicationException>(() => new ChecksumCreator(1234, "").CreateChecksum());
        }
    }
}
