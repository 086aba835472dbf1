namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A form-wide setting, identified by the number stored in ufsettings.ufsettingid.
    /// </summary>
    public enum GlobalSetting : long
    {
    }
}
