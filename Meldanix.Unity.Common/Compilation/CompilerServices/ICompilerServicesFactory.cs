namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
    /// <summary>
    /// Factory for obtaining compiler services
    /// </summary>
    public interface ICompilerServicesFactory
    {
        /// <summary>
        /// For a given language return compilation services for the language.
        /// </summary>
        ICompilerServices GetCompilerServices(ScriptLanguage language);
    }
}
