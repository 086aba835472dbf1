using FenteLor;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// One UnityForms global setting and its value, as stored in a ufsettings row.
    /// </summary>
    public class GlobalSettingData
    {
        public GlobalSettingData(GlobalSetting setting, object value)
        {
            Setting = setting;
            Value = value;
        }

        public GlobalSettingData(ufsettings row)
            : this((GlobalSetting)row.ufsettingid, row.ufsettingvalue)
        {
        }

        public GlobalSetting Setting { get; private set; }
        public object Value { get; private set; }
    }
}
