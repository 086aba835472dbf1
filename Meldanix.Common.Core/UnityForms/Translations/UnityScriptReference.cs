namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class UnityScriptReference
    {
    }
}
