namespace Meldanix.Expressions
{
    /// <summary>
    /// Adds a module's constants, variables and functions to a language definition.
    /// </summary>
    public interface ILanguageExtension
    {
        void AddToLanguageDefinition(ILanguageDefinition langDef);
    }
}
