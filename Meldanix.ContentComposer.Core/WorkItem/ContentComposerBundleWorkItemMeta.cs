/*
 * Describes the content composer bundle work item type to the workflow layer, chiefly by building
 * related-item queries for it. The three providers it needs are resolved from ServiceProvider
 * once, in the static constructor, and are shared by every instance. CreateRelatedItemsQuery hands
 * them, together with the session, relation and options, to a new
 * RelatedContentComposerBundleWorkItemQuery.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Providers;
using Meldanix.Workflow;
using Meldanix.Workflow.Portfolios;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.ContentComposer.Core.WorkItem
{
    using IDocumentProvider = Meldanix.Providers.IDocumentProvider;

	internal class ContentComposerBundleWorkItemMeta : IContentComposerBundleWorkItemMeta
	{
		/// <summary>
		/// Runs once, before the type is first used. If a resolution here throws, the failure
		/// surfaces as a TypeInitializationException and the type stays unusable for the rest of
		/// the process.
		/// </summary>
		static ContentComposerBundleWorkItemMeta()
		{
			_composerDocumentProvider =
				ServiceProvider.GetRequiredService<IContentComposerDocumentProvider>();
			_composerProcessProvider = ServiceProvider.GetRequiredService<IContentComposerProcessProvider>();
			_documentProvider = ServiceProvider.GetRequiredService<IDocumentProvider>();
		}

		/// <summary>
		/// Fixed value: every instance reports ContentComposerBundle.
		/// </summary>
		public Meldanix.Workflow.WorkItemType WorkItemType =>
			Meldanix.Workflow.WorkItemType.ContentComposerBundle;
		
		public bool SupportsItemTypes
		{
			get { throw new NotImplementedException(); }
		}
		
		/// <summary>
		/// Builds a new query object on each call. The providers it passes are the shared static
		/// ones, so nothing is resolved per call.
		/// </summary>
		public Meldanix.Workflow.WorkItemQuery.Query.IRelatedWorkItemQuery CreateRelatedItemsQuery( Meldanix.ISession session, IPortfolioRelation relation, IRelatedItemQueryOptions options )
		{
			return new RelatedContentComposerBundleWorkItemQuery( session, relation, options, _composerDocumentProvider, _composerProcessProvider, _documentProvider );
		}

		public Meldanix.Workflow.IWorkItemQuery CreateWorkItemQuery( Meldanix.ISession session, IQueueQueryStrategy characteristics )
		{
			throw new NotImplementedException();
		}

		public Meldanix.Workflow.IWorkItemQuery CreateWorkItemQuery( Meldanix.ISession session, IQueueQueryStrategy characteristics, IWorkItemQuery originalQuery )
		{
			throw new NotImplementedException();
		}

		public void DeleteWorkItem( Meldanix.ISession session, IWorkItem workItem )
		{
			throw new NotImplementedException();
		}

		public bool DoesWorkItemTypeRequireClassID( long classID )
		{
			throw new NotImplementedException();
		}

		public Meldanix.Workflow.IWorkItem FindWorkItem( Meldanix.ISession session, long id, long classID, bool applySecurity )
		{
			throw new NotImplementedException();
		}

		public Meldanix.Workflow.IWorkItemTypeClass GetWorkItemClass( Meldanix.ISession session, long classID )
		{
			throw new NotImplementedException();
		}

		public WorkItemTypeTableInfo GetWorkItemTypeTableInfo( string dataSourceName, long classID )
		{
			throw new NotImplementedException();
		}


		/// <summary>
		/// These fields are set only by the static constructor and read by CreateRelatedItemsQuery.
		/// </summary>
		private static IContentComposerDocumentProvider _composerDocumentProvider;
		private static IContentComposerProcessProvider _composerProcessProvider;
		private static IDocumentProvider _documentProvider;
	}
}
