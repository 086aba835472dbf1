/*
 * Records a reorder of the classes inside a WorkView application as a repository command. One
 * constructor moves a single class to a target index. The other applies a whole new class order,
 * and ExecuteAsync picks the path by whether a class list was given. Serialization does not use
 * the stored arguments: it sends the application ID plus the database IDs of the application's
 * Classes in the order they have when SerializeAsync runs.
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
	public class UpdateApplicationClassSequenceCommand : CommandBase, ICommandInternal, ICommand
	{
		private WVApplication _parentApp;

		private WVClass _class;

		private int _toIndex;

		/// <summary>
		/// Set only by the list constructor; when it is null, ExecuteAsync and RemoveDeletedItems
		/// take the single-class path that uses _class and _toIndex.
		/// </summary>
		private IEnumerable<WVClass> _classes;

		public override bool AllowMultiple => false;

		public UpdateApplicationClassSequenceCommand(WVApplication parentApp, WVClass cls, int toIndex)
			: base(RepositoryCommandType.WorkViewUpdateApplicationClassSequenceCommand, CommandScope.None)
		{
			_parentApp = parentApp;
			_class = cls;
			_toIndex = toIndex;
		}

		public UpdateApplicationClassSequenceCommand(WVApplication parentApp, IEnumerable<WVClass> classes)
			: base(RepositoryCommandType.WorkViewUpdateApplicationClassSequenceCommand, CommandScope.None)
		{
			_parentApp = parentApp;
			_classes = classes;
		}

		/// <summary>
		/// Matches on the parent application alone, so two reorders of the same application compare
		/// equal whatever class, index or list each carries.
		/// </summary>
		public override bool IsEqualTo(ICommand command)
		{
			UpdateApplicationClassSequenceCommand updateApplicationClassSequenceCommand = command as UpdateApplicationClassSequenceCommand;
			if (updateApplicationClassSequenceCommand != null)
			{
				return updateApplicationClassSequenceCommand._parentApp == _parentApp;
			}
			return false;
		}

		public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
		{
			return ReturnItemAndParentsAsync(_parentApp, cancellation);
		}

		/// <summary>
		/// Returns true when the application was deleted, or, for a single move, when the moved
		/// class was; for a list, only when every listed class was. Example: list {C1, C2} with
		/// only C1 removed gives false, and an empty list gives true because All holds vacuously.
		/// </summary>
		public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
		{
			if (_class != null)
			{
				if (!removeIDList.Contains(_parentApp.ID))
				{
					return removeIDList.Contains(_class.ID);
				}
				return true;
			}
			if (!removeIDList.Contains(_parentApp.ID))
			{
				return _classes.All((WVClass c) => removeIDList.Contains(c.ID));
			}
			return true;
		}

		Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
		{
			if (_classes == null)
			{
				return _parentApp.MoveClassToIndexAsync(_class, _toIndex);
			}
			return _parentApp.ReSequenceClassesAsync(_classes);
		}

		public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
		{
			ClientRepositoryCommandData clientRepositoryCommandData = new ClientRepositoryCommandData(CommandType);
			clientRepositoryCommandData.SetProperty("AppID", _parentApp.ID.GetItemIDAsPropertyValue());
			clientRepositoryCommandData.SetProperty("Sequence", _parentApp.Classes.Select((WVClass o) => o.ID.DatabaseID).ToArray());
			return Task.FromResult(clientRepositoryCommandData);
		}
	}
}
