namespace Meldanix.Common.Core
{
    public interface ILanguageDefinition
    {
        void AddVariable(string xPathResultExpressionTag, object getStringValue, object uiProvider);
    }
}
