using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Interfaces;
using Meldanix.Configuration.Repository.Items.Interfaces;
using Meldanix.Localization;
using Meldanix.Workflow;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
	/// <summary>
	/// A <see cref="WFRule"/> repository item used for configuration reports.
	/// This repository item is not added to the RepositoryTrace. 
	/// </summary>
	public class TaskFilterRule : RepositoryItem,
		IConfigReportItem,
		IItemDocumentation
	{
		#region Fields

		private readonly WFRule _rule;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskFilterRule"/> class.
		/// </summary>
		/// <param name="rule">Filter rule to be used for this item.</param>
		public TaskFilterRule(WFRule rule)
			: base(
				rule.Repository,
				RepositoryItemType.WFRule,
				null,
				string.Empty,
				string.Empty)
		{
			_rule = rule;
		}

		#endregion

		#region Properties

		/// <summary>
		/// See <see cref="RepositoryItem.DatabaseID"/>.
		/// </summary>
		public override long DatabaseID
		{
			// The entry reuses the rule's database ID, and 0 when there is no rule.
			get { return _rule == null ? 0 : _rule.ID.DatabaseID; }
		}

		/// <summary>
		/// See <see cref="RepositoryItem.NameRequiresAsync"/>.
		/// </summary>
		public override bool NameRequiresAsync
		{
			// True because the name comes from the rule's asynchronous GetNameAsync.
			get { return true; }
		}

		#endregion

		#region Methods

		/// <see cref="RepositoryItem.GetNameAsync()"/> for method documentation.
		public override async Task<string> GetNameAsync()
		{
			// The empty string stands in for a missing rule; the item's own data is not used.
			return _rule == null ? string.Empty : await _rule.GetNameAsync();
		}

		/// <see cref="RepositoryItem.GetNameAsync(RepositoryItemData)"/> for method documentation.
		protected override async Task<string> GetNameAsync(RepositoryItemData itemData)
		{
			return _rule == null ? string.Empty : await _rule.GetNameAsync();
		}

		/// <see cref="RepositoryItem.SetName(string)"/> for method documentation.
		protected override void SetName(string newName)
		{
		}

		/// <summary>
		/// The item is reverting to the last saved state, update any cached values.
		/// </summary>
		/// <see cref="RepositoryItem.OnRevertingToLastSaved"/> for method documentation.
		protected override void OnRevertingToLastSaved(RepositoryItemData lastSavedDataObject)
		{
		}

		/// <summary>
		/// Sets the database ID for this item.  The ID is generally *not* used for internal lookups.
		/// This is the system's ID for this items and is not user defined.
		/// Sets the input object's (if any) ID.
		/// </summary>
		/// <param name="databaseID">The database ID of this item.</param>
		internal override void SetDatabaseIDImpl(long databaseID)
		{
		}
		#endregion

		#region IConfigReportItem
		
		string IConfigReportItem.ItemType
		{
			get { return RepositoryItemType.ToLocalizedString(); }
		}

		/// <see cref="IConfigReportItem.GetSettingItemsAsync(RepositoryPath, ConfigReportOptions)"/>
		Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
		{
			// Settings come from the rule's task-specific report settings, not the rule's general
			// ones.
			return _rule.GetTaskConfigReportSettingItemsAsync(path, options);
		}
		/// <see cref="IConfigReportItem.GetChildReportItemsAsync(CancellationToken)"/>
		Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
		{
			// A single rule is a leaf in the report tree.
			return Task.FromResult(Enumerable.Empty<IConfigReportItem>());
		}
		#endregion
	}
}
