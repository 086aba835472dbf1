/*
 * Records moving one class-folder association to a new position within its class. ExecuteAsync
 * asks the association's class to move it to the stored index. SerializeAsync sends that class's
 * database ID with the database IDs of its ClassFolderTypes in their order at serialization time.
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
	public class UpdateClassFolderSequenceCommand : CommandBase, ICommandInternal, ICommand
	{
		private WVClassFolderAssociation _assoc;

		/// <summary>
		/// Held as a long, unlike the int indexes of the other sequence commands here.
		/// </summary>
		private long _toIndex;

		public override bool AllowMultiple => false;

		public UpdateClassFolderSequenceCommand(WVClassFolderAssociation assoc, long toIndex)
			: base(RepositoryCommandType.WorkViewUpdateClassFolderSequenceCommand, CommandScope.None)
		{
			_assoc = assoc;
			_toIndex = toIndex;
		}

		/// <summary>
		/// Compares the classes of the two associations rather than the associations, so moves of
		/// different folders in one class match.
		/// </summary>
		public override bool IsEqualTo(ICommand command)
		{
			if (command is UpdateClassFolderSequenceCommand updateClassFolderSequenceCommand)
			{
				return updateClassFolderSequenceCommand._assoc.Class == _assoc.Class;
			}
			return false;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_assoc, cancellation);
		}

		/// <summary>
		/// An association with no class returns true at once; otherwise the result is true when the
		/// association or its class was deleted.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			if (_assoc.Class == null)
			{
				return true;
			}
			if (!removeIDList.Contains(_assoc.ID))
			{
				if (_assoc.Class == null)
				{
					return false;
				}
				return removeIDList.Contains(_assoc.Class.ID);
			}
			return true;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return _assoc.Class.MoveClassFolderToIndexAsync(_assoc, _toIndex);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData clientRepositoryCommandData = new ClientRepositoryCommandData(CommandType);
			// The class's DatabaseID is sent directly here rather than through
			// ID.GetItemIDAsPropertyValue.
			clientRepositoryCommandData.SetProperty("ClassID", _assoc.Class.DatabaseID);
			clientRepositoryCommandData.SetProperty("Sequence", _assoc.Class.ClassFolderTypes.Select((WVClassFolderAssociation o) => o.ID.DatabaseID).ToArray());
			return Task.FromResult(clientRepositoryCommandData);
		}
	}
}
