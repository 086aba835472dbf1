using FenteLor;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// A form-wide setting and its stored text value (one ufsettings row).
    /// </summary>
    public class GlobalSettingData
    {
        public GlobalSettingData(ufsettings setting)
        {
            Setting = (GlobalSetting)setting.ufsettingid;
            Value = setting.ufsettingvalue;
        }

        public GlobalSetting Setting { get; private set; }
        public string Value { get; private set; }
    }
}
