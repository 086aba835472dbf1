/*
 * Lists the ways a share can expire. EnumMember values give the lowercase strings used when the
 * enum is serialized.
 */
using System.Runtime.Serialization;

namespace Meldanix.ShareBaseSdk.Models
{
    public enum ExpireStyle
    {
        [EnumMember(Value = "never")]
        Never = 0,

        [EnumMember(Value = "date")]
        Date = 1,

        [EnumMember(Value = "days")]
        Days = 2,

        [EnumMember(Value = "hours")]
        Hours = 3,

        [EnumMember(Value = "minutes")]
        Minutes = 4,

        // The workflow task's names of the styles above.
        NoExpiration = Never,
        /// <summary>
        /// These aliases share values with Never and Date, so turning 0 or 1 back into a name may
        /// return either name.
        /// </summary>
        SpecificDate = Date,
    }
}
