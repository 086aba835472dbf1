using System.Collections.Generic;

namespace Meldanix.WorkView.Solutions
{
    /// <summary>
    /// Answers which items each template references.
    /// </summary>
    public interface ITemplateInfo
    {
        /// <summary>
        /// Tests whether the template references the item of the given type and type ID.
        /// </summary>
        bool TemplateContainsItem(long templateId, ComponentDataSourceType type, long typeId);

        /// <summary>
        /// Gets a collection of the referenced items (type ID's) by the given template ID.
        /// </summary>
        /// <param name="templateId">The template to retrieve the items for.</param>
        /// <param name="type">The <see cref="ComponentDataSourceType">type</see> of items to be retrieved.</param>
        /// <returns>A <see cref="HashSet{T}">hashset</see> containing <see cref="long"/> values.</returns>
        HashSet<long> GetReferencedItemsInTemplate(long templateId, ComponentDataSourceType type);
    }
}
