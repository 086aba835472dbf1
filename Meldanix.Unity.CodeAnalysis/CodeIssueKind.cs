using System.CodeDom.Compiler;

namespace Meldanix.Unity.CodeAnalysis
{
    /// <summary>
    /// Different types of code issue kind
    /// </summary>
    public enum CodeIssueKind
    {
        /// <summary>
        /// Error is zero, so it is the default value of the enum.
        /// </summary>
        Error = 0,
        Warning = 1
    }
    /// <summary>
    /// Different types of Code Languagew
    /// </summary>
    public enum CodeLanguage
    {
        CSharp = 1,
        VisualBasic = 2,
    }
}
