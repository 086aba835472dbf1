/*
 * Records moving one aggregate to a new index within a WorkView class. ExecuteAsync delegates to
 * the class's MoveAggregateToIndexAsync, and GetDirtyItemsAsync marks the class and its parents.
 * SerializeAsync sends the class ID and the database IDs of Aggregates in the order they hold when
 * serialization runs.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	public class UpdateClassAggregateSequenceCommand : CommandBase, ICommandInternal, ICommand
	{
		private WVClass _parentClass;

		private WVClassAggregate _aggregate;

		private int _toIndex;

		public override bool AllowMultiple => false;

		public UpdateClassAggregateSequenceCommand(WVClass parentClass, WVClassAggregate aggregate, int toIndex)
			: base(RepositoryCommandType.WorkViewUpdateClassAggregateSequenceCommand, CommandScope.None)
		{
			_parentClass = parentClass;
			_aggregate = aggregate;
			_toIndex = toIndex;
		}

		/// <summary>
		/// Equality looks only at the parent class, so a second aggregate move on the same class
		/// compares equal to the first.
		/// </summary>
		public override bool IsEqualTo(ICommand command)
		{
			if (command is UpdateClassAggregateSequenceCommand updateClassAggregateSequenceCommand)
			{
				return updateClassAggregateSequenceCommand._parentClass == _parentClass;
			}
			return false;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_parentClass, cancellation);
		}

		/// <summary>
		/// Returns true if the class or the moved aggregate is in the deleted list; because of
		/// short-circuiting, the aggregate is not checked once the class matches.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			return removeIDList.Contains(_parentClass.ID) || removeIDList.Contains(_aggregate.ID);
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return _parentClass.MoveAggregateToIndexAsync(_aggregate, _toIndex);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData clientRepositoryCommandData = new ClientRepositoryCommandData(CommandType);
			clientRepositoryCommandData.SetProperty("ClassID", _parentClass.ID.GetItemIDAsPropertyValue());
			// The sequence is read from Aggregates, so it shows whatever order the class holds
			// when SerializeAsync runs, not the stored _toIndex.
			clientRepositoryCommandData.SetProperty("Sequence", _parentClass.Aggregates.Select((WVClassAggregate o) => o.ID.DatabaseID).ToArray());
			return Task.FromResult(clientRepositoryCommandData);
		}
	}
}
