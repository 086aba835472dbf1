using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands;
using Meldanix.Configuration.Repository.Events;
using Meldanix.Localization;

namespace Meldanix.Configuration.Repository.Items
{
    public partial class EISMessageItemType
    {
        /// <summary>
        /// Adds a UserGroup to this Message Item Type.
        /// </summary>
        /// <param name="userGroup">The UserGroup to add to the Message Item Type.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        /// <returns>A Task representing the asynchronous operation.</returns>
        public Task AttachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // Unlike the overload without a token, this goes through a repository command instead
            // of changing the relationship directly.
            var cmd = new AddUserGrouptoEISMessageItemTypeCommand(this, userGroup);
            return Repository.ExecuteCommandAsync(cmd, cancellation);
        }

        /// <summary>
        /// Removes a UserGroup from this Message Item Type.
        /// </summary>
        /// <param name="userGroup">The UserGroup to remove from the Message Item Type.</param>
        /// <param name="cancellation">The <see cref="CancellationToken"/> for controlling this asynchronous operation.</param>
        /// <returns>A Task representing the asynchronous operation.</returns>
        public Task DetachUserGroupAsync(UserGroup userGroup, CancellationToken cancellation)
        {
            // Removal runs as a repository command; the overload without a token removes the
            // relationship directly.
            var cmd = new RemoveUserGroupFromEISMessageItemTypeCommand(this, userGroup);
            return Repository.ExecuteCommandAsync(cmd, cancellation);
        }

        /// <summary>
        /// Adds a Transformation to the EIS Message Item Type.
        /// </summary>
        /// <param name="eisMsgItemTypeTransformation">the <see cref="EISMsgItemTransformation"/> to add to the EIS message Item type</param> 
        public async Task AttachTransformationAsync(EISMsgItemTransformation eisMsgItemTypeTransformation)
        {
            // first check that the transformations message item type is actually this message item type
            if (await eisMsgItemTypeTransformation.GetEISMessageItemTypeAsync(CancellationToken.None) != this)
                throw new System.Exception(Strings.GetString("STR_RC_TRANSFORMATION_NOT_REF_MSG_ITEM_TYPE", eisMsgItemTypeTransformation.TransformationName, Name));
            	
            // check to see if the transformation is already in the database
            if (!await Repository.RelationshipManager.TryAddChildAsync(this, eisMsgItemTypeTransformation,
                         RelationshipKeys.EIS.MessageItemType.MsgItemTypeTransformation, CancellationToken.None))
            {
                // A false result from TryAddChildAsync means the transformation is already
                // attached here.
                throw new System.Exception(Strings.GetString("STR_RC_DUPLICATE_TRANSFORMATION_CANNOT_ATTACH",
                    eisMsgItemTypeTransformation.TransformationName, Name));
            }

            OnTransformationAttached(eisMsgItemTypeTransformation);

        }

        /// <summary>
        /// Removes a Transformation from the EIS Message Item Type.
        /// </summary>
        /// <param name="eisMsgItemTypeTransformation">the <see cref="EISMsgItemTransformation"/> to remove from the EIS message Item type</param> 
        public async Task DetachTransformationAsync(EISMsgItemTransformation eisMsgItemTypeTransformation)
        {
            // A false result means the transformation was not attached, and no detach event is
            // raised.
            if (!await Repository.RelationshipManager.RemoveChildAsync(this, eisMsgItemTypeTransformation, RelationshipKeys.EIS.MessageItemType.MsgItemTypeTransformation,
                CancellationToken.None))
            {
                throw new System.ArgumentException(Strings.GetString("STR_RC_TRANSFORMATION_NOT_FOUND",
                    eisMsgItemTypeTransformation.TransformationName, Name));
            }

            OnTransformationDetached(eisMsgItemTypeTransformation);
        }

        /// <summary>
        /// Occurs when a EISMsgItemTransformation is attached to this instance.
        /// </summary>
        public event System.EventHandler<RepositoryItemEventArgs<EISMsgItemTransformation>> TransformationAttached;
        /// <summary>
        /// Called when a EISMsgItemTransformation is attached to this instance.
        /// </summary>
        /// <param name="eisMsgItemTypeTransformation">EISMsgItemTransformation</param>
        protected void OnTransformationAttached(EISMsgItemTransformation eisMsgItemTypeTransformation)
        {
            // Raised only after the relationship was added.
            if (TransformationAttached != null)
                TransformationAttached(this, new RepositoryItemEventArgs<EISMsgItemTransformation>(eisMsgItemTypeTransformation));   
            
        }

        /// <summary>
        /// Occurs when a EISMsgItemTransformation is detached from this instance.
        /// </summary>
        public event System.EventHandler<RepositoryItemEventArgs<EISMsgItemTransformation>> TransformationDetached;
        /// <summary>
        /// Called when a EISMsgItemTransformation is detached from this instance.
        /// </summary>
        /// <param name="eisMsgItemTypeTransformation">EISMsgItemTransformation.</param>
        protected void OnTransformationDetached(EISMsgItemTransformation eisMsgItemTypeTransformation)
        {
            if (TransformationDetached != null)
                TransformationDetached(this, new RepositoryItemEventArgs<EISMsgItemTransformation>(eisMsgItemTypeTransformation));   
            
        }
    }
}
