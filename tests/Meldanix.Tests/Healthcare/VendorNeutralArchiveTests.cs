/*
 * Checks that GetVendorNeutralArchiveUrl returns an empty string, not null, when given a null
 * first argument and an XML stream holding only a document name.
 */
using System.IO;
using System.Text;
using Meldanix.Core.DICOM;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The DICOM viewer address read from a document's XML.
    /// </summary>
    public class VendorNeutralArchiveTests
    {
        [Fact]
        public void AnXmlDocumentWithoutAVendorHasNoViewerUrl()
        {
            using (var xml = new MemoryStream(Encoding.UTF8.GetBytes("<Document><Name>Report</Name></Document>")))
            {
                Assert.Equal(string.Empty, VendorNeutralArchive.GetVendorNeutralArchiveUrl(null, xml));
            }
        }
    }
}
