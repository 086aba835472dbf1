using Meldanix.WorkView;
using Meldanix.WorkView.Services.DataFeedModels;

namespace Meldanix.WorkView.Services.Core.DataFeedServices.Helpers
{
    /// <summary>
    /// Maps the platform attribute onto the data-feed model. The two false flags are fixed here,
    /// and the attribute ID is passed twice, in two positions.
    /// </summary>
    public class AttributeHelper
    {
        /// <summary>
        /// Gets an attribute model from a WV attribute
        /// </summary>
        /// <param name="attribute">The WV attribute</param>
        /// <param name="lookupFilterId">If this is a lookup, this is the filter ID used for lookup</param>
        /// <param name="lookupOperation">The lookup operation</param>
        /// <param name="viewOperation">The view operation</param>
        /// <returns>An attribute model</returns>
        public static AttributeModel GetDataFeedAttributeFromWVAttribute(IAttribute attribute, long lookupFilterId = 0, OperationDefinitionModel lookupOperation = null, OperationDefinitionModel viewOperation = null)
        {
            // Lookup filter and operations default to 0 or null, so a plain attribute carries no
            // lookup data.
            return new AttributeModel(attribute.ID.ToString(), attribute.Name, attribute.DisplayName, attribute.Type, false, false, attribute.DataLen, attribute.DataID.ToString(), attribute.ID.ToString(), attribute.RelatedClassID, lookupFilterId, lookupOperation, viewOperation);
        }
    }
}
