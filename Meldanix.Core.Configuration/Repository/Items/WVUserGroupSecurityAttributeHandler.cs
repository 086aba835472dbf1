/*
 * Serializes, permission-checks and saves WorkView user group security attribute records.
 * Serialize returns every row of the table through the generic helper. The permission check
 * requires a WorkView license, and then either manager or administrator status or the direct
 * security attribute privilege. ExecuteCommand takes the attribute from the command data,
 * allocating an ID if required, or builds one from the ID property alone. It then creates,
 * modifies or deletes the attribute through WorkView data access.
 */
using System;
using System.Threading;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Core.Workview;
using Meldanix.Data;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
    /// <summary>
    /// Serializes and saves WorkView user group security attributes.
    /// </summary>
    [RepositoryItem( RepositoryItemTypeGroup.WorkView, RepositoryItemType.WVUserGroupAttribute,
        typeof( rmusersecurityattribute ), "usersecurityattributeid", "tokenname" )]
    internal class WVUserGroupSecurityAttributeHandler : RepositoryItemBase
    {
        public WVUserGroupSecurityAttributeHandler( RepositoryItemAttribute attrib ) : base( attrib ) { }

        public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, 
            SerializationContext context )
        {
            return SerializeAllRows<rmusersecurityattribute>( session, dataAccess, context );
        }

        public override bool ValidateLicensesAndPrivileges( Session session, RepositoryCommandType commandType, 
            RepositoryCommandData commandData, bool throwException )
        {
            // The license is checked first; without it the privilege check is skipped and the
            // result is false.
            var hasPermission = LegacyWorkView.IsWorkViewLicensed( session.DataSourceName );
            if (hasPermission)
            {
                hasPermission = session.User.IsManagerOrAdministrator || User.AccessPermissions( session, 
                    ClientPrivilege.WF_DIRECT_SECURITY_ATTRIBUTE );
            }

            // With throwException false the caller just receives false instead of the exception.
            if (hasPermission == false && throwException)
            {
                throw new NotEnoughPermissionException();
            }
            return hasPermission;
        }

        public override ExecuteCommandResults ExecuteCommand( RepositoryItemType commandItemType,
            RepositoryCommandType command, SaveContext context, Meldanix.Configuration.Repository.ServerRepositoryCommandData commandData,
            CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress )
        {
            // Nothing reassigns this, so every path returns None.
            ExecuteCommandResults executeCommandResults = ExecuteCommandResults.None;
            var db = context.GetDataAccess<WVRepositoryDataAccess>();

            rmusersecurityattribute dataObject = commandData.GetDataObject<rmusersecurityattribute>();
            if (dataObject != null)
            {
                // The attribute's ID is passed through the context's allocator for this item type,
                // which may replace it with a newly allocated one.
                dataObject.usersecurityattributeid = context.AllocateIDIfRequired( RepositoryItemType.WVUserGroupAttribute,
                    0, dataObject.usersecurityattributeid );
            }
            else
            {
                // When the command has no data object, an object holding only the ID property is
                // built; the ID is 0 if the property is absent, and the other fields keep their
                // defaults.
                dataObject = new rmusersecurityattribute()
                {
                    usersecurityattributeid = commandData.GetProperty( "ID", 0L )
                };
            }

            // Commands other than Create, Modify and Delete touch nothing and still return None.
            switch (command)
            {
                case RepositoryCommandType.Create:
                    db.CreateWVConfigurationObject( dataObject );
                    break;
                case RepositoryCommandType.Modify:
                    db.UpdateWVConfigurationObject( dataObject, null, null );
                    break;
                case RepositoryCommandType.Delete:
                    db.DeleteWVConfigurationObject( dataObject );
                    break;
            }
            return executeCommandResults;
        }
    }
}
