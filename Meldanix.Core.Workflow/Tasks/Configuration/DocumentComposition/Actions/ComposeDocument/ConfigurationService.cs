/*
 * Supplies the default settings and the page selection for the compose-document action's
 * configuration UI. SetDefaultConfiguration seeds the flags and empty item IDs, and it derives the
 * Synchronous default from the scope through ScopeSupportsAsynchronousProcessing. GetPages filters
 * the base class's pages by caption against the scope's content type items.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Applications.AgendaMinutes.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentComposition.Actions.ComposeDocument
{
	internal class ConfigurationService : ConfigurationServiceBase<Configuration>
	{
		public ConfigurationService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
			: base(module, taskTypeService)
		{
		}

		public override bool SupportsPropertyBags
		{
			get { return true; }
		}

		public override void SetDefaultConfiguration(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
		{
			args.Configuration.Set("Interactive", true);
			args.Configuration.Set("ForcePreview", false);
			args.Configuration.Set("ForceDocType", false);
			args.Configuration.Set("InheritKeywords", false);
			args.Configuration.Set("DisableImportDlg", false);
			args.Configuration.Set("ViewAfterArchiving", false);
			args.Configuration.Set("OverrideTemplate", false);
			// Scopes that cannot process asynchronously default to synchronous processing. For
			// example, a scope containing MeetingItem stores Synchronous as true.
			args.Configuration.Set("Synchronous", !ScopeSupportsAsynchronousProcessing(args));
			args.Configuration.Set("IsImage", false);
			args.Configuration.Set("DocumentTemplateID", ItemID.None);
			args.Configuration.Set("DocumentTypeID", ItemID.None);
			// The meeting document type is stored as a long, the form in which
			// ConfigurationReportService reads it back and compares it with DocGenType.Minutes.
			args.Configuration.Set("MeetingDocumentType", System.Convert.ToInt64(DocGenType.Agenda));
		}


		public override IEnumerable<Meldanix.Common.Core.Workflow.Tasks.ITaskTypeConfigurationPage> GetPages(ConfigurationArgs args)
		{
			ItemID MeetingItem = new ItemID(RepositoryItemType.KeywordType, 25870L);
			// Pages are matched by localized caption. The general page is always kept, the meeting
			// settings page only when the scope includes MeetingItem, and every other base page is
			// dropped.
			foreach (var page in base.GetPages(args))
			{
				if (page.Caption == Strings.GetString("STR_RC_GENERAL"))
				{
					yield return page;
				}
				else if (args.Context.ContentTypeItems.Contains(MeetingItem) && page.Caption == Strings.GetString("STR_AGENDA_MANAGER_MEETING_SETTINGS"))
				{
					yield return page;
				}
			}
		}

		/// <summary>
		/// Returns false when the content type items contain either MeetingItem or LibraryItem, and
		/// true otherwise, including for a scope that has neither.
		/// </summary>
		private bool ScopeSupportsAsynchronousProcessing(ConfigurationArgs args)
		{
			bool result = true;

			ItemID MeetingItem = new ItemID(RepositoryItemType.KeywordType, 25870L);
			ItemID LibraryItem = new ItemID(RepositoryItemType.KeywordType, 25957L);
			if (args.Context.ContentTypeItems.Contains(MeetingItem) || args.Context.ContentTypeItems.Contains(LibraryItem))
			{
				result = false;
			}
			return result;
		}
	}
}
