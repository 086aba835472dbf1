using System.Xml.XPath;

namespace Meldanix.Integrations
{
    #region Generated Enums. Do not edit

    public enum OnRampPropertiesType : long
    {
        Default = 0,
        HttpMethod = 1,
        OnRampID = 2,
        OnRampName = 3
    }

    public enum SetPropFromMsgItemSourceType : long
    {
        Default = 0,
        HttpHeader = 1,
        HttpQueryParameter = 2,
        OnRampProperty = 3,
        UrlParameter = 4
    }
    #endregion
}
