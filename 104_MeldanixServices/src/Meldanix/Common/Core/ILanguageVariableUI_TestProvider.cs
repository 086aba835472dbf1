namespace Meldanix.Common.Core
{
    public interface ILanguageVariableUI_TestProvider
    {
    }
}
