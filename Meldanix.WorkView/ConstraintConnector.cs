namespace Meldanix.WorkView
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of possible filter constraint connectors.
    /// </summary>
    public enum ConstraintConnector
    {
        /// <summary>
        /// The EnumMember values fix the serialized names, so renaming a member does not change
        /// data-contract output.
        /// </summary>
        [EnumMember(Value = "And")]
        And,

        [EnumMember(Value = "Or")]
        Or
    }
}
