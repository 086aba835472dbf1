namespace Meldanix.Unity.Common.Compilation.CompilerServices
{
    /// <summary>
    /// Factory for obtaining code analysis services
    /// </summary>
    public interface ICodeAnalysisServicesFactory
    {
        /// <summary>
        /// For a given language return code analysis services for the language.
        /// </summary>
        ICodeAnalysisServices GetCodeAnalysisServices(ScriptLanguage language);
    }
}
