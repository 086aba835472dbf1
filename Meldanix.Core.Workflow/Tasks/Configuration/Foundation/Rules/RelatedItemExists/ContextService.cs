/*
 * Narrows the configuration context, meaning its content types and content type items, for the
 * related-item-exists rule. It acts only when UseRelatedForTasks is true and the update is not a
 * Task update. A related document configuration limits the context to documents, optionally to a
 * single document type. A related portfolio configuration gathers target relations from a
 * portfolio type's relations, from one named relation, or from an ad hoc relation, and then unions
 * their content types and items. In every path that does not match, the context is left exactly as
 * it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.RelatedItemExists;

class ContextService : ContextServiceBase
{
    public ContextService(ConfigurationModule module) : base(module) { }

    public override async Task UpdateConfigurationContextAsync(IRepository repository, ITaskConfiguration configuration, IConfigurationContext context, UpdateConfigurationContextType updateContextType, CancellationToken cancellation)
    {
        // Task updates return before anything is read, so only other update types can change the
        // context.
        if (updateContextType == UpdateConfigurationContextType.Task)
        {
            return;
        }

        // A missing key and a false value both leave the context untouched.
        if (configuration.TryGetValue<bool>("UseRelatedForTasks", out var useRelated) &&
            useRelated)
        {
            if (configuration.RelatedConfiguration is RelatedDocumentTaskConfigurationImpl relatedDocumentConfiguration)
            {
                context.ContentTypes = WorkItemType.Document.AsEnumerable();
                // The item list holds the document type ID only for DocumentType. Any other
                // related type gives an empty list, which is the same result the portfolio branch
                // produces when a relation has no items.
                if (relatedDocumentConfiguration.RelatedType == RelatedDocumentConfigurationType.DocumentType)
                {
                    context.ContentTypeItems = relatedDocumentConfiguration.DocumentTypeID.AsEnumerable();
                }
                else
                {
                    context.ContentTypeItems = Enumerable.Empty<ItemID>();
                }
            }
            else if (configuration.RelatedConfiguration is PortfolioTaskConfigurationImpl relatedPortfolioConfiguration)
            {
                // Collects relations without duplicates. It is nullable only so the default case
                // can mark the related type as unrecognized. The flag becomes true as soon as any
                // gathered relation has no content type items.
                HashSet<ITargetPortfolioRelationContentInfo>? relatedTargetInfo = new();
                var anyContentTypeItems = false;
                switch (relatedPortfolioConfiguration.RelatedType)
                {
                    case RelatedPortfolioConfigurationType.Type:
                        // Requires the repository to be the concrete Repository class. If the
                        // portfolio type is not found, nothing is added, the set stays empty, and
                        // both ContentTypes and ContentTypeItems end up as empty sequences.
                        if (await ((Repository)repository).TryGetRepositoryItemAsync<PortfolioType>(
                                relatedPortfolioConfiguration.PortfolioTypeID, cancellation) is { } portfolioType)
                        {
                            foreach (ITargetPortfolioRelationContentInfo relation in await portfolioType.GetRelationsAsync(cancellation))
                            {
                                if (!relation.ContentTypeItems.HasItems())
                                {
                                    anyContentTypeItems = true;
                                }
                                relatedTargetInfo.Add(relation);
                            }
                        }
                        break;
                    case RelatedPortfolioConfigurationType.Relation:
                        if (await ((Repository)repository).TryGetRepositoryItemAsync<PortfolioRelation>(
                                relatedPortfolioConfiguration.PortfolioRelationID, cancellation) is { } portfolioRelation)
                        {
                            var relation = portfolioRelation as ITargetPortfolioRelationContentInfo;
                            if (!relation.ContentTypeItems.HasItems())
                            {
                                anyContentTypeItems = true;
                            }
                            relatedTargetInfo.Add(relation);
                        }
                        break;
                    case RelatedPortfolioConfigurationType.AdHoc:
                        // The ad hoc relation counts only if it implements
                        // ITargetPortfolioRelationContentInfo; otherwise the set stays empty, with
                        // the same clearing effect as a missing type.
                        if (relatedPortfolioConfiguration.AdHocPortfolioRelation is ITargetPortfolioRelationContentInfo adHocRelation)
                        {
                            if (!adHocRelation.ContentTypeItems.HasItems())
                            {
                                anyContentTypeItems = true;
                            }
                            relatedTargetInfo.Add(adHocRelation);
                        }
                        break;
                    default:
                        // Setting the set to null skips the update below, so an unrecognized type
                        // leaves the context unchanged, whereas an empty set clears it.
                        relatedTargetInfo = null;
                        break;
                }

                if (relatedTargetInfo != null)
                {
                    // LINQ defers this query, so the context holds a query over the set that is
                    // evaluated when enumerated. Example: relations typed Document and Folder,
                    // plus a second relation typed Document, give Document and Folder.
                    context.ContentTypes = relatedTargetInfo.SelectMany(o => o.ContentTypes).Distinct();
                    // One relation without items empties the whole list. For example, relation A
                    // with items x and y plus relation B with none gives an empty list, not x and
                    // y.
                    if (anyContentTypeItems)
                    {
                        context.ContentTypeItems = Enumerable.Empty<ItemID>();
                    }
                    else
                    {
                        context.ContentTypeItems = relatedTargetInfo.SelectMany(o => o.ContentTypeItems).Distinct();
                    }
                }
            }
        }
    }
}
