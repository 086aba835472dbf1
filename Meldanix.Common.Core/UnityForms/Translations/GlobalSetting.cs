namespace Meldanix.Common.Core.UnityForms.Translations
{
    public enum GlobalSetting
    {

    }
}
