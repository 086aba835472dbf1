namespace Meldanix.Common.Core.Data.Briefcase
{
    public interface IBriefcaseProviderDataAccess
    {
    }
}
