/*
 * Records moving one attribute to a new index within a WorkView class. ExecuteAsync delegates to
 * the class's MoveAttributeToIndexAsync, and GetDirtyItemsAsync marks the class and its parents.
 * SerializeAsync sends the class ID and the database IDs of Attributes in the order they hold at
 * serialization time.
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
	public class UpdateClassAttributeSequenceCommand : CommandBase, ICommandInternal, ICommand
	{
		private WVClass _parentClass;

		private WVAttribute _attribute;

		private int _toIndex;

		public override bool AllowMultiple => false;

		public UpdateClassAttributeSequenceCommand(WVClass parentClass, WVAttribute attribute, int toIndex)
			: base(RepositoryCommandType.WorkViewUpdateClassAttributeSequenceCommand, CommandScope.None)
		{
			_parentClass = parentClass;
			_attribute = attribute;
			_toIndex = toIndex;
		}

		/// <summary>
		/// Equality looks only at the parent class, so moves of different attributes in one class
		/// compare equal.
		/// </summary>
		public override bool IsEqualTo(ICommand command)
		{
			if (command is UpdateClassAttributeSequenceCommand updateClassAttributeSequenceCommand)
			{
				return updateClassAttributeSequenceCommand._parentClass == _parentClass;
			}
			return false;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_parentClass, cancellation);
		}

		/// <summary>
		/// True when the class or the moved attribute was deleted; the attribute check is skipped
		/// once the class matches.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			return removeIDList.Contains(_parentClass.ID) || removeIDList.Contains(_attribute.ID);
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return _parentClass.MoveAttributeToIndexAsync(_attribute, _toIndex);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData clientRepositoryCommandData = new ClientRepositoryCommandData(CommandType);
			clientRepositoryCommandData.SetProperty("ClassID", _parentClass.ID.GetItemIDAsPropertyValue());
			// Built from Attributes as they stand when SerializeAsync runs, not from the stored
			// index.
			clientRepositoryCommandData.SetProperty("Sequence", _parentClass.Attributes.Select((WVAttribute o) => o.ID.DatabaseID).ToArray());
			return Task.FromResult(clientRepositoryCommandData);
		}
	}
}
