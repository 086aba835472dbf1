namespace Meldanix.Common.Core.Data
{
    public interface ICoreDataContext
    {
        Meldanix.Common.Core.Data.IUserDataObject CurrentUserDataObject { get; set; }
    }
}
