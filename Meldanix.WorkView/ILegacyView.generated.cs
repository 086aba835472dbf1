/*
 * Extends IView and its component interfaces with legacy screen data over rmview: view items, a
 * screen ID, style sheet text, path and resource, a stored-in-database flag and a settable
 * modification time. GetStyleSheetPath sits beside a settable StyleSheetPath property.
 */
namespace Meldanix.WorkView
{
    public interface ILegacyView : IView, IComponent, ICoreObjectIndexedById, IDataSourceContainer, ITemplatedComponent, IStyledComponent, IDataObjectContainer<FenteLor.rmview>
    {
        Meldanix.ICoreObjectList<Meldanix.WorkView.IV2ViewItem> ViewItems { get; }
        long ScreenID { get; }
        string StyleSheet { get; }
        string StyleSheetPath { get; set; }
        bool IsStyleSheetSavedInDB { get; }
        string GetStyleSheetPath();
        System.DateTime LastModified { get; set; }
        Meldanix.WorkView.Solutions.IResource StyleSheetResource { get; set; }
    }
}
