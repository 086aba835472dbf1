/*
 * Works out the MIME type of the pending document from its rendition's file extension and the
 * community's configured mappings. The candidate mappings are limited to the pending item's file
 * type. The first candidate whose extension list contains the rendition's extension is used. A
 * missing mapping is reported to the failed-validation sink and then thrown as
 * DocumentContentInvalid. A match is passed through rule validation before it is returned.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Linq;
using Meldanix.Core.MedicalRecords.IHE.CoreWrappers.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Data.Interfaces;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    [DefinedMethod("GetMimeType")]
    [AllowedAttributeType(IHEAttributeType.ExtrinsicObject)]
    public class MimeTypeResolver : ResolverBase
    {
        public MimeTypeResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule)
        {
        }

        public string GetMimeType()
        {
            var community = ResolverProperties.Community;
            var accessRoot = ResolverProperties.TransactionRoot.DataAccessRoot;
            var rendition = ResolverProperties.PendingItem.GetDocumentRendition(
                ResolverProperties.TransactionRoot, ResolverProperties.Document);

            // A blank FileExtension (null, empty or whitespace) falls back to FileTypeExtension;
            // for example FileExtension "" with FileTypeExtension "PDF" gives "PDF".
            var fileExtension = string.IsNullOrWhiteSpace(rendition.FileExtension)
                ? rendition.FileTypeExtension
                : rendition.FileExtension;
            // Candidates are limited to this community and the pending item's FileTypeID.
            // Extensions are compared ignoring case, so "PDF" matches a configured "pdf", and when
            // several candidates match, the order of the returned list decides which one is used.
            var mimeType =
                IHEMimeType.GetMimeTypesByFileTypeID(
                        accessRoot, community.ID, ResolverProperties.PendingItem.FileTypeID)
                    .FirstOrDefault(m => m.FileExtensions.Any(f => String.Equals(f.Extension, fileExtension, StringComparison.OrdinalIgnoreCase)));

            // The failure is first passed to FailedValidation.OnError and then thrown as a
            // RepositoryException carrying the same message and status.
            if (mimeType == null)
            {
                var failedCondition = FormattableString.Invariant($"File Type: [{fileExtension}] to Mime Type mapping not configured for community: {community.CommunityName} [{community.ID}].");
                ResolverProperties.FailedValidation.OnError(failedCondition, IHEStatusType.DocumentContentInvalid);
                throw new RepositoryException(failedCondition, IHEStatusType.DocumentContentInvalid);
            }
            return ResolverProperties.RuleValueValidation.ValidateValue(mimeType.MimeType, Rule);
        }
    }
}
