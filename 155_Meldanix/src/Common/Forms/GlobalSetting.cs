namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A UnityForms global setting, stored by its number in ufsettings.ufsettingid (hence long:
    /// callers cast it to and from that column).
    /// </summary>
    public enum GlobalSetting : long
    {
    }
}
