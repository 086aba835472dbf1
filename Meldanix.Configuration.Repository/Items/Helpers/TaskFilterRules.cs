using Meldanix.Common;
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
	public class TaskFilterRules : RepositoryItem,
		IConfigReportItem,
		IItemDocumentation
	{
		#region Fields

		/// <summary>
		/// The task this entry reports on; its ID doubles as this item's database ID.
		/// </summary>
		private readonly WFTaskList _parentTask;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TaskFilterRules"/> class.
		/// </summary>
		/// <param name="task">The parent task this rule collection comes from.</param>
		public TaskFilterRules(WFTaskList task)
			: base(
				task.Repository,
				RepositoryItemType.WFTaskFilterRules,
				null,
				string.Empty,
				string.Empty)
		{
			_parentTask = task;
		}

		#endregion

		#region Properties

		/// <summary>
		/// See <see cref="RepositoryItem.DatabaseID"/>.
		/// </summary>
		public override long DatabaseID
		{
			// Returns 0 when there is no parent task.
			get { return _parentTask == null ? 0 : _parentTask.ID.DatabaseID; }
		}

		/// <summary>
		/// See <see cref="RepositoryItem.NameRequiresAsync"/>.
		/// </summary>
		public override bool NameRequiresAsync
		{
			get { return false; }
		}

		#endregion

		#region Methods

		/// <see cref="RepositoryItem.GetNameAsync()"/> for method documentation.
		public override Task<string> GetNameAsync()
		{
			// The name is a fixed localized string, which is why NameRequiresAsync is false.
			return Task.FromResult(Strings.GetString("STR_OS_FILTER_RULES"));
		}

		/// <see cref="RepositoryItem.GetNameAsync(RepositoryItemData)"/> for method documentation.
		protected override Task<string> GetNameAsync(RepositoryItemData itemData)
		{
			return Task.FromResult(Strings.GetString("STR_OS_FILTER_RULES"));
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

		string IConfigReportItem.DisplayName
		{
			// An empty display name leaves only the item type to label this entry in the report.
			get { return string.Empty; }
		}

		string IConfigReportItem.ItemType
		{
			get { return Strings.GetString("STR_OS_FILTER_RULES"); }
		}

		/// <see cref="IConfigReportItem.GetSettingItemsAsync(RepositoryPath, ConfigReportOptions)"/>
		Task<IEnumerable<ConfigReportSetting>> IConfigReportItem.GetSettingItemsAsync(RepositoryPath path, ConfigReportOptions options)
		{
			// This grouping entry has no settings of its own; its content is the child rules.
			return Task.FromResult<IEnumerable<ConfigReportSetting>>(new List<ConfigReportSetting>());
		}

		/// <see cref="IConfigReportItem.GetChildReportItemsAsync(CancellationToken)"/>
		async Task<IEnumerable<IConfigReportItem>> IConfigReportItem.GetChildReportItemsAsync(CancellationToken cancellation)
		{
			List<IConfigReportItem> items = new List<IConfigReportItem>();
			// Only ad hoc tasks list filter rules; for any other task, or with no parent, the
			// report shows no children.
			if (_parentTask != null && await _parentTask.GetIsAdhocTaskAsync(cancellation).ConfigureAwait(false))
			{
				foreach (var rule in await _parentTask.GetFilterRulesAsync(cancellation).ConfigureAwait(false))
				{
					items.Add(new TaskFilterRule(rule));
				}
			}
			return items;
		}
		#endregion
	}
}
