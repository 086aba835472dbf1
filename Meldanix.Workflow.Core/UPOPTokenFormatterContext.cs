using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// This abstract class serves as the context that resolves workflow or workview token data to produce a link.
    /// It also serves as the context that allows the UPOPTokenFormatter to evaluate the token that has been passed.
    /// This enables the correct context to be passed in descendant classes such as WorkflowUPOPTokenFormatterContext.
    /// </summary>
    public abstract class UPOPTokenFormatterContext
    {
        /// <summary>
        /// Set by the UPOPTokenFormatter constructor, which also reads the token; the overrides
        /// read TokenType and Mode through it, so a context must not be used before a formatter
        /// owns it.
        /// </summary>
        public UPOPTokenFormatter Formatter { get; set; }

        /// <summary>
        /// This method returns an object that can be cast to an appropriate descendant UPOPTokenFormatterContext class
        /// based on the TokenType property of the UPOPTokenFormatter. This requires the correct context to be set up
        /// when the UPOPTokenFormatter is constructed. This method is an alternative to the typeof-switch-cast pattern.
        /// </summary>
        /// <typeparam name="T">A descendant of UPOPTokenFormatterContext that can be cast from an UPOPTokenFormatterContext</typeparam>
        public abstract T Cast<T>() where T : UPOPTokenFormatterContext;

        /// <summary>
        /// Evaluates the UPopTokenContext type of the Formatter and resolves the link URI appropriately.
        /// This will be overridden by the type-specific sub-class
        /// </summary>
        /// <returns>string: the UPOP link for the given context type, empty string if there is a problem</returns>
        public virtual string GetUri()
        {
            // The base gives an empty link, which the formatter passes on as is, so an unknown
            // context yields no link rather than an error.
            return string.Empty;
        }

        /// <summary>
        /// Evaluates the UPopTokenContext type of the Formatter and resolves the name of the link appropriately.
        /// This will be overridden by the type-specific sub-class
        /// </summary>
        /// <returns>string: the UPOP link for the given context type, empty string if there is a problem</returns>
        public virtual string GetLinkName()
        {
            // As with GetUri, the base gives an empty name that callers treat as "no link".
            return string.Empty;
        }
    }
}
