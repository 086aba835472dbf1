namespace Meldanix.Common.Core.Data
{
    public enum DocumentTrackingPrivilege
    {

    }
}
