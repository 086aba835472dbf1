namespace Meldanix.Common.Core.Data
{
    public interface ICoreDataContext
    {
        Meldanix.Common.Core.Data.IUserDataObject CurrentUserDataObject { get; set; }
        object BriefcaseProviderDataAccess { get; set; }
        object DocumentTypeGroupProviderDataAccess { get; set; }
        object DocumentTypeProviderDataAccess { get; set; }
        object KeysetProviderDataAccess { get; set; }
    }
}
