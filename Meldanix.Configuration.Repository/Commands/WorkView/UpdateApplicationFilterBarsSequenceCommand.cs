/*
 * Records moving one filter bar to a new index inside a WorkView application. ExecuteAsync calls
 * the application's own move, and GetDirtyItemsAsync marks the application and its parents.
 * SerializeAsync sends the application ID plus the database IDs of FilterBars in their order at
 * serialization time; it does not send the stored index.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	public class UpdateApplicationFilterBarsSequenceCommand : CommandBase, ICommandInternal, ICommand
	{
		private WVApplication _parentApplication;

		private WVFilterBar _filterBar;

		private int _toIndex;

		public UpdateApplicationFilterBarsSequenceCommand(WVApplication parentApplication, WVFilterBar filterBar, int toIndex)
			: base(RepositoryCommandType.WorkViewUpdateApplicationFilterBarsSequenceCommand, CommandScope.None)
		{
			_parentApplication = parentApplication;
			_filterBar = filterBar;
			_toIndex = toIndex;
		}

		public override bool AllowMultiple => false;

		/// <summary>
		/// Equality depends only on the parent application, so moves of two different filter bars
		/// in the same application compare equal.
		/// </summary>
		public override bool IsEqualTo(ICommand command)
		{
			UpdateApplicationFilterBarsSequenceCommand updateApplicationFilterBarsSequenceCommand = command as UpdateApplicationFilterBarsSequenceCommand;
			if (updateApplicationFilterBarsSequenceCommand != null)
			{
				return updateApplicationFilterBarsSequenceCommand._parentApplication == _parentApplication;
			}
			return false;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_parentApplication, cancellation);
		}

		/// <summary>
		/// True when the application or the moved filter bar is among the deleted IDs. The
		/// application is checked first, so a deleted application answers true without looking at
		/// the bar.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			if (!removeIDList.Contains(_parentApplication.ID))
			{
				return removeIDList.Contains(_filterBar.ID);
			}
			return true;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return _parentApplication.MoveFilterBarToIndexAsync(_filterBar, _toIndex);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData clientRepositoryCommandData = new ClientRepositoryCommandData(CommandType);
			clientRepositoryCommandData.SetProperty("AppID", _parentApplication.ID.GetItemIDAsPropertyValue());
			// The whole current order is sent instead of the single move, so the sequence reflects
			// every move already applied in memory to this application.
			clientRepositoryCommandData.SetProperty("Sequence", _parentApplication.FilterBars.Select((WVFilterBar o) => o.ID.DatabaseID).ToArray());
			return Task.FromResult(clientRepositoryCommandData);
		}
	}
}
