namespace Meldanix.Common.Core.API
{
    public interface ICommonCoreContext
    {
        Meldanix.Common.Core.Data.ICoreDataContext DataContext { get; set; }
        object DocumentTypeProvider { get; set; }
    }
}
