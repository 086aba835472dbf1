/*
 * Serializes an attribute update and adds the ID of the attribute's owning class under ClassID.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	public class UpdateAttributeCommand : UpdateCommandBase<WVAttribute>
	{
		private WVAttribute _attr;

		public UpdateAttributeCommand(WVAttribute attribute)
			: base(RepositoryCommandType.WorkViewUpdateAttributeCommand, attribute, serializeCreatedItemDataObjects: true)
		{
			_attr = attribute;
		}

		/// <summary>
		/// Reads the class from the attribute kept at construction, not from the repositoryItem
		/// argument; an attribute whose Class is null makes this throw.
		/// </summary>
		protected override Task SerializeOverrideAsync(RepositoryCommandData command, WVAttribute repositoryItem, CancellationToken cancellation)
		{
			command.SetProperty("ClassID", _attr.Class.ID.GetItemIDAsPropertyValue());
			return Task.CompletedTask;
		}
	}
}
