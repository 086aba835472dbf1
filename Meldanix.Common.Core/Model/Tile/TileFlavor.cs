/*
 * The kinds of tile that TileModel.Flavor holds; an unset Flavor reads as Linked, the zero value.
 */
namespace Meldanix.Common.Core.Model.Tile
{
    public enum TileFlavor
    {
        Linked,
        Default,
        Personal,
        Admin,
    }
}
