namespace Meldanix.Unity.Common
{
    /// <summary>
    /// An enum that holds the available script languages for Unity.
    /// </summary>
    public enum ScriptLanguage
    {
        /// <summary>
        /// C# script.
        /// </summary>
        CSharp = 1,

        /// <summary>
        /// VB.NET script.
        /// </summary>
        VBNet = 2
    }
}
