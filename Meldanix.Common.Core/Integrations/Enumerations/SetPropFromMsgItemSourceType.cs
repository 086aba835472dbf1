namespace Meldanix.Common.Core.Integrations.Enumerations
{
    /// <summary>
    /// Where a message item property is read from. The numbers are those of
    /// Meldanix.Integrations.SetPropFromMsgItemSourceType and of the message item property types,
    /// which stored settings and the message items hold.
    /// </summary>
    public enum SetPropFromMsgItemSourceType : long
    {
        Default = 0,
        Header = 1,
        QueryParameter = 2,
        OnRampProperty = 3,
        UrlParameter = 4
    }
}
