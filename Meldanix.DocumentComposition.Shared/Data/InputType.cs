#region Using Directives


#endregion

namespace Meldanix.DocumentComposition.Shared.Data
{
    /// <summary>
    /// Describes how input is prompted for
    /// </summary>
    public enum InputType : long
    {
        /// <summary>
        /// Unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// E-Form
        /// </summary>
        EForm = 1,

        /// <summary>
        /// Prompt the user for text input
        /// </summary>
        Prompt = 2,

        /// <summary>
        /// Import from an XML source
        /// </summary>
        XmlSource = 3
    }
}
