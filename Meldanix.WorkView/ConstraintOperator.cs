/*
 * Filter constraint operators, numbered 0 to 14 in declaration order, so inserting a member
 * renumbers all later ones. The EnumMember values give the text that a DataContract serializer
 * writes and reads.
 */
#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Enumeration of possible filter constraint operators.
    /// </summary>
    public enum ConstraintOperator
    {
        [EnumMember(Value = "Equal")]
        Equal,

        [EnumMember(Value = "NotEqual")]
        NotEqual,

        [EnumMember(Value = "LessThan")]
        LessThan,

        [EnumMember(Value = "LessThanEqual")]
        LessThanEqual,

        [EnumMember(Value = "GreaterThan")]
        GreaterThan,

        [EnumMember(Value = "GreaterThanEqual")]
        GreaterThanEqual,

        [EnumMember(Value = "Empty")]
        Empty,

        [EnumMember(Value = "NotEmpty")]
        NotEmpty,

        [EnumMember(Value = "In")]
        In,

        [EnumMember(Value = "NotIn")]
        NotIn,

        /// <summary>
        /// This member is serialized as "StartWith" rather than its member name, so payloads must
        /// use that text.
        /// </summary>
        [EnumMember(Value = "StartWith")]
        StartsWith,

        [EnumMember(Value = "EndsWith")]
        EndsWith,

        [EnumMember(Value = "Contains")]
        Contains,

        [EnumMember(Value = "Null")]
        Null,

        [EnumMember(Value = "NotNull")]
        NotNull
    }
}
