/*
 * Updates a class-folder association through the shared update base, serializing its created-item
 * data objects, and also keeps the association in its own field.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
	public class UpdateClassFolderAssociationCommand : UpdateCommandBase<WVClassFolderAssociation>
	{
		private WVClassFolderAssociation _classFolderAssociation;

		public UpdateClassFolderAssociationCommand(WVClassFolderAssociation classFolderAsssoc)
			: base(RepositoryCommandType.WorkViewUpdateClassFolderAssociationCommand, classFolderAsssoc, serializeCreatedItemDataObjects: true)
		{
			_classFolderAssociation = classFolderAsssoc;
		}
	}
}
