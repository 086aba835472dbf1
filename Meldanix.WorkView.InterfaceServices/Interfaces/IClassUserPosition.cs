/*
 * Declares a per-user record of a class's width, height and x/y position, indexed by id and
 * wrapping an rmclassuserposition data object; AppID alone is read-only.
 */
using FenteLor;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IClassUserPosition : Meldanix.ICoreObjectIndexedById, IDataObjectContainer<rmclassuserposition>
    {
        long AppID { get; }
        long ClassID { get; set; }
        long Height { get; set; }
        long UserID { get; set; }
        long Width { get; set; }
        long Xpos { get; set; }
        long Ypos { get; set; }
    }
}
