/*
 * Checks rotateInRectangle for a quarter turn. The 30 by 40 rectangle at (10, 20) inside 100 by
 * 200 is expected to become 40 by 30 at (140, 10), where 140 is 200 − 20 − 40.
 */
using Meldanix;
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class NoteGeometryTests
    {
        [Fact]
        public void ARectangleTurnedAQuarterKeepsItsTopLeftPointAndPositiveSize()
        {
            var rect = new Geometry.PointSizeRect(new position(10, 20), new size(30, 40));

            var turned = rect.rotateInRectangle(new size(100, 200), Rotated.degrees90);

            Assert.Equal(new[] { 140L, 10L, 40L, 30L }, new[] { turned.point.X, turned.point.Y, turned.size.Width, turned.size.Height });
        }
    }
}
