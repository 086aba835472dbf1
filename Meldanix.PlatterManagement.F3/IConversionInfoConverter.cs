using Meldanix.Common.Core.Scheduler;
using Meldanix.Types;

namespace Meldanix.PlatterManagement.F3
{
    /// <summary>
    /// Converts conversion options in both directions: to an element list and back from one.
    /// </summary>
    public interface IConversionInfoConverter
    {
        /// <summary>
        /// Gets the current values of the RHSConversionInfo global data structure and and writes them into an Element List.
        ///</summary>
        ElementList GetElementListFromConversionOptionalInfo(ConversionOptionalInfo optionalInfo);

        /// <summary>
        /// Resolves the Conversion Options from the parameterization when the conversion started, includes secvalues.  Things currently in Annotations use the annotation db settings rather than using the parameters.
        ///</summary>
        ConversionOptionalInfo GetConversionOptionalInfoFromElementList(ElementList elements);
    }
}
