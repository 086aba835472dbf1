using Meldanix.Core.Canvas.Tiles;
using Xunit;

namespace Meldanix.Tests.Canvas
{
    /// <summary>
    /// The administrator tile's copy, which the tile groups hand out instead of their cached tiles.
    /// </summary>
    public class AdminTileTests
    {
        [Fact]
        public void ATileWithoutADescriptionIsCopied()
        {
            var copy = new AdminTile { TileId = 3, Title = "Claims", Description = null }.CreateCopy();

            Assert.Equal(3, copy.TileId);
            Assert.Equal("Claims", copy.Title);
            Assert.Null(copy.Description);
        }
    }
}
