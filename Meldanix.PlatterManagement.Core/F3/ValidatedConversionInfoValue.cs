using Meldanix.Common.Core.Model.PlatterManagement;

namespace Meldanix.PlatterManagement.Core.F3
{
    /// <summary>
    /// Encapsulates a single ConversionInfo entry. Used after we check that a Meldanix.Types.Element we received in through our client
    /// and is intended to be a "ConversionInfo" element can be converted into a local ConversioninfoModel type.
    /// </summary>
    internal class ValidatedConversionInfoValue
    {
        /// <summary>
        /// Always a defined enum member, because only models passing the validity check are
        /// converted.
        /// </summary>
        public ConversionInfoCategory Category { get; set; }
        public string InfoKey { get; set; }
        /// <summary>
        /// May be null or empty when produced by ConversionInfoModelConverter, whose check does not
        /// require a value.
        /// </summary>
        public string InfoValue { get; set; }
        public ConversionInfoValueType InfoValueType { get; set; }
    }
}
