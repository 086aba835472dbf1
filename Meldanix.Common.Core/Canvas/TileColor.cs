/*
 * Lists the named choices for a tile's color, numbered from zero.
 */
namespace Meldanix.Common.Core.Canvas
{
    public enum TileColor
    {
        /// <summary>
        /// Being zero, Preferred is what an unset TileColor holds.
        /// </summary>
        Preferred,
        Blue,
        Green,
        Lime,
        Purple,
        Search,
        TodoList
    }
}
