namespace Meldanix.Core.Media.Data
{
    /// <summary>
    /// What a media address map row (its addresstype column) serves.
    /// </summary>
    public enum MediaAddressType : long
    {
        ViewOnDemand = 1
    }
}
