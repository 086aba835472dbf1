/*
 * Rule that returns True when a folder of the configured folder type, filled from the work item's
 * keywords, has at least one document. Execute creates a folder instance of that type and offers
 * it every keyword on the item. It then runs a document query for that folder, with keyword and
 * document-query security checks overridden while the query runs.
 */
namespace Meldanix.Workflow.Core.Tasks.Rules.RelatedFolderContainsDocuments
{
	using Meldanix.Keywords;
	using Meldanix.Providers;
	using Meldanix.Workflow.Shared;
	using Meldanix.Workflow.Tasks;
	using Meldanix.Workflow.Tasks.Rules.RelatedFolderContainsDocuments;
	using System;

	internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
	{
		private readonly IFolderTypeProvider _folderTypeProvider;
		private readonly IDocumentQueryProvider _documentQueryProvider;

		public Execution(IFolderTypeProvider folderTypeProvider, IDocumentQueryProvider documentQueryProvider)
		{
			Guard.VerifyArgumentNotNull(folderTypeProvider, "folderTypeProvider");
			Guard.VerifyArgumentNotNull(documentQueryProvider, "documentQueryProvider");

			_folderTypeProvider = folderTypeProvider;
			_documentQueryProvider = documentQueryProvider;
		}

		public override ExecutionResult Execute(
				Meldanix.ISession session,
				IWorkItemWithKeywords item,
				IQueue queue,
				TaskConfiguration configuration,
				ITaskExecutionArgs args)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(item, "item");
			Guard.DoNotVerify(queue);
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			Guard.VerifyArgumentNotNull(args, "args");

			ExecutionResult executionResult = ExecutionResult.False;
			Meldanix.IFolderType folderType = _folderTypeProvider.GetFolderTypes(session).Find(configuration.FolderTypeID);
			if (folderType == null)
			{
				// An unknown folder type ID stops the rule with a configuration exception rather
				// than returning False.
				throw new TaskTypeConfigurationException(String.Format("Invalid folder type with ID {0} configured", configuration.FolderTypeID));
			}

			Meldanix.IFolder folder = folderType.CreateFolder(session);
			foreach (Meldanix.Keywords.IKeyword keyword in item.Keywords)
			{
				// The result of TryAddKeyword is ignored, so a keyword the folder does not take
				// does not fail the rule.
				folder.TryAddKeyword(keyword);
			}

			using (session.Security.OverrideKeywordSecurityChecks())
			using (session.Security.OverrideDocumentQuerySecurityChecks())
			{
				Meldanix.IDocumentQuery documentQuery = _documentQueryProvider.Create(session);
				documentQuery.AddFolder(folder);

				using (Meldanix.IDocumentResults documentResults = documentQuery.Execute())
				{
					// Only the first result is read, because a single document is enough for True.
					executionResult = documentResults.MoveNext() ? ExecutionResult.True : ExecutionResult.False;
				}

				return executionResult;
			}
		}
	}
}
