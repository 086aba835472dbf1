/*
 * Checks that a single IFD cursor reused across calls can go back: after a lookup leaves it on
 * page 1, a request for page 0 still finds that page and resets the cursor.
 */
using System.IO;
using Meldanix.Drawing;
using Xunit;

namespace Meldanix.Tests.Rendering
{
    public class TiffPageHeaderTests
    {
        // A little-endian TIFF of two pages whose only tag is Orientation: 1 on page 0, 3 on page 1.
        private static readonly byte[] TwoPages =
        {
            (byte)'I', (byte)'I', 42, 0, 8, 0, 0, 0,
            1, 0, 0x12, 1, 3, 0, 1, 0, 0, 0, 1, 0, 0, 0, 26, 0, 0, 0,
            1, 0, 0x12, 1, 3, 0, 1, 0, 0, 0, 3, 0, 0, 0, 0, 0, 0, 0,
        };

        [Fact]
        public void CursorAtALaterPageStillFindsAnEarlierPage()
        {
            var stream = new MemoryStream(TwoPages);
            // This one cursor object is passed to both calls and carries position state between
            // them.
            var cursor = new TiffPageHeader.TIFFHeaderIFDPosition();

            TiffPageHeader.ProcessTIFFStream(stream, 0, 1, cursor).TryGetOrientation(out ushort orientation);
            Assert.Equal(3, orientation);

            // The cursor now points past page 0, so this call must search again from the first
            // page.
            TiffPageHeader.ProcessTIFFStream(stream, 0, 0, cursor).TryGetOrientation(out orientation);
            Assert.Equal(1, orientation);
            Assert.Equal(0, cursor.PageNumber);
            Assert.Equal(8, cursor.Position);
        }
    }
}
