namespace Meldanix.Common.Core
{
    public interface ILanguageVariableUI_IntelliPromptProvider
    {
    }
}
