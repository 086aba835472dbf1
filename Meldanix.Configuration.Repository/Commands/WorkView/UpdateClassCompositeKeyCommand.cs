/*
 * Records a change to a WorkView class's composite key. ExecuteAsync makes no change, so the
 * command's effect is carried only by SerializeAsync. That method adds the class's data object
 * first and then the data object of each composite component attribute returned by
 * GetCompositeComponentsAsync.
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
	public class UpdateClassCompositeKeyCommand : CommandBase, ICommandInternal, ICommand
	{
		private WVClass _class;

		public override bool AllowMultiple => false;

		public UpdateClassCompositeKeyCommand(WVClass cls)
			: base(RepositoryCommandType.WorkViewUpdateClassCompositeKeyCommand, CommandScope.None)
		{
			_class = cls;
		}

		/// <summary>
		/// Commands for the same class compare equal.
		/// </summary>
		public override bool IsEqualTo(ICommand command)
		{
			if (command is UpdateClassCompositeKeyCommand updateClassCompositeKeyCommand)
			{
				return updateClassCompositeKeyCommand._class == _class;
			}
			return false;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_class, cancellation);
		}

		/// <summary>
		/// True only when the class itself was deleted; deleting a component attribute alone
		/// returns false.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			return removeIDList.Contains(_class.ID);
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			return Task.CompletedTask;
		}

		public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
			command.AddDataObject(_class.dataObject, "");
			ClientRepositoryCommandData clientRepositoryCommandData = command;
			// Components are read at serialization time with the passed cancellation token, so
			// they reflect the key as it stands then.
			IEnumerable<WVAttribute> enumerable = await _class.GetCompositeComponentsAsync(cancellation);
			clientRepositoryCommandData.AddDataObjects(System.Linq.Enumerable.Select(enumerable, (WVAttribute o) => o.dataObject), "");
			return command;
		}
	}
}
