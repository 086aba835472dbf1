using System. Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common.Core.ReportServices;
using Meldanix.Localization;
using Meldanix.ReportingDashboards.Core;
using Meldanix.ReportingDashboards.Shared.Structs;

namespace Meldanix.Core.ReportServices
{
    #region Visible to CA

    /// <summary>
    /// Helpers that build document-type inputs for data provider queries.
    /// </summary>
    public interface IDocumentQueryHelperService
    {
        /// <summary>
        /// Returns label and value pairs for the document types in one document type group. These
        /// pairs serve as the selectable domain for an input.
        /// </summary>
        IEnumerable<LabeledValue> CreateDocTypeValuesDomainForDocTypeGroup(Meldanix.ISession session, long docTypeGroupId);

        /// <summary>
        /// Creates an <see cref="InputDefinition"/> for usage of a DocumentTypeGroup.
        /// </summary>
        /// <param name="session">The session.</param>
        ///
        /// <returns>An <see cref="InputDefinition"/>.</returns>
        InputDefinition CreateDocumentTypeGroupInputDefinition(Meldanix.ISession session);
    }
    #endregion
}
