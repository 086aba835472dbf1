/*
 * Deletes an attribute attached to a WorkView class, with the class named "ClassID" and an empty
 * property name given for the attribute. Serialization adds the attribute itself as data objects.
 */
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.WorkView;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class DeleteAttributeCommand : DeleteCommandAttachedToBase<WVAttribute, WVClass>
    {
        public DeleteAttributeCommand(WVClass cls, WVAttribute attribute)
            : base(RepositoryCommandType.WV_ClassDeleteAttribute, string.Empty, attribute, "ClassID", cls)
        {
        }

        protected override async Task ExecuteOverrideAsync(Repository repository, WVAttribute attribute, WVClass cls, CancellationToken cancellation)
        {
            await cls.DetachAttributeAsync(attribute, cancellation).ConfigureAwait(false);

            // DetachAttributeAsync runs first, and the attribute is deleted only if its Class is
            // null afterwards, so an attribute still tied to a class survives the command.
            if (attribute.Class == null)
            {
                await WVAttribute.DeleteAsync(attribute);
            }
        }

        protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WVAttribute attribute, WVClass cls, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(attribute);
        }
    }
}
