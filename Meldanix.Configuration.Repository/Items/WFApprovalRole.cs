/*
 * Wraps a workflow approval role that is stored as an approvalrole row, plus an externalconfigsql
 * row and externalconfigsqlparam rows for SQL-sourced roles, all kept in the item's data objects.
 * Typed properties read and write those rows through the base-class helpers and raise change
 * events with the BindingEventArgs instances. Each change to an existing item runs an
 * UpdateApprovalRoleCommand. The static CreateAsync overloads build the item data for a group,
 * keyword or SQL source, then create the item through the factory, call OnCreated and add it to
 * the repository, in that order. User membership goes through add and remove commands on the
 * repository and through the Internal methods that edit the relationship manager.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System;
using System.Linq.Expressions;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Configuration.Repository.Commands.WFApprovals;
using Meldanix.Configuration.Repository.Items.Helpers;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Configuration.Repository.Items
{
    [RepositoryItem( RepositoryItemType.WFApprovalRole )]
    public class WFApprovalRole : RepositoryItem<approvalrole>
    {
        /// <summary>
        /// The attribute is an error, so a direct call to this constructor does not compile. The
        /// static fnGetID, fnSetID, fnGetName and fnSetName delegates tell the base class which
        /// approvalrole columns hold the item's ID and name.
        /// </summary>
        [Obsolete( "You must use RepositoryItemFactory.CreateAsync to create this item", true )]
        public WFApprovalRole( Repository repository, RepositoryItemType itemType, RepositoryItemData itemData )
            : base( repository, itemType, itemData, approvalrole.Columns.APPROVALROLENUM, approvalrole.Columns.APPROVALROLENAME,
                fnGetID, fnSetID, fnGetName, fnSetName )
        {
        }

        public ApprovalRoleSourceType SourceType
        {
            // The stored long is cast straight to the enum. A value that no enum member defines
            // still comes back, as an unnamed enum value.
            get { return (ApprovalRoleSourceType)dataObject.approvalrolesource; }
            set
            {
                this.SetDataObjectProperty( dataObject.approvalrolesource, (long)value, v => dataObject.approvalrolesource = v,
                    BindingEventArgs.SourceType );
            }
        }

        public ItemID SourceKeywordTypeID
        {
            // SourceKeywordTypeID and SourceUnityScriptID both read and write
            // approvalrolesourceid. Only the item type passed here (DocType or UnityScript)
            // differs, so setting one of them changes what the other returns.
            get { return GetDataObjectPropertyAsItemID( RepositoryItemType.DocType, dataObject.approvalrolesourceid ); }
            set
            {
                SetDataObjectProperty( dataObject.approvalrolesourceid, value, v => dataObject.approvalrolesourceid = v,
                    BindingEventArgs.SourceKeywordTypeID );
            }
        }

        public ApprovalRoleSQL SourceSQL
        {
            get
            {
                // This is double-checked locking. The outer test skips the lock once the cache is
                // filled, and the inner test makes sure that only one thread builds the
                // configuration.
                if( _sqlConfig == null )
                {
                    lock( dgx )
                    {
                        if( _sqlConfig == null )
                        {
                            var dbObject = GetDataObject<externalconfigsql>();
                            // Reading this property on a role that has no SQL row adds an empty
                            // externalconfigsql row to the item data as a side effect.
                            if( dbObject == null )
                            {
                                dbObject = new externalconfigsql();
                                AddDataObject( dbObject );
                            }

                            var parameters = new List<ApprovalRoleSQLParam>();
                            foreach( var dbParamObject in GetDataObjects<externalconfigsqlparam>() )
                            {
                                // A negative column length is clamped to zero before the narrowing
                                // cast; for example, -1 gives 0 and 50 stays 50.
                                parameters.Add( new ApprovalRoleSQLParam( dbParamObject.tokenvalue,
                                    (SQLParamType)dbParamObject.paramdatatype, (int)Math.Max( dbParamObject.paramcolumnlen, 0 ) ) );
                            }

                            _sqlConfig = new ApprovalRoleSQL( dbObject.connectstring, dbObject.sqlstmt,
                                FlagUtility.IsFlagSet( dbObject.flags, ExternalConfigSqlFlags.UseConnectionString ),
                                FlagUtility.IsFlagSet( dbObject.flags, ExternalConfigSqlFlags.ParameterizeQuery ), parameters );
                        }
                    }
                }

                return _sqlConfig;
            }
            set
            {
                // OnBeforeModified runs before the cache or any row changes.
                OnBeforeModified( BindingEventArgs.SourceSQL.PropertyName );
                _sqlConfig = value;

                var sqlDbObject = GetDataObject<externalconfigsql>();
                if( sqlDbObject == null )
                {
                    sqlDbObject = new externalconfigsql();
                    AddDataObject( sqlDbObject );
                }

                // SourceSQL now returns the cached value set above, so this rewrites the row from
                // the new configuration without rebuilding it from the rows.
                UpdateApprovalRoleSQL( sqlDbObject, SourceSQL );
                // All existing parameter rows are removed and then re-added from the
                // configuration, so the rows match its list exactly, in the same order and with
                // any duplicates kept.
                RemoveDataObjectsOfType<externalconfigsqlparam>();
                foreach( var param in SourceSQL.ApprovalRoleSQLParams )
                {
                    var paramObject = new externalconfigsqlparam
                    {
                        paramcolumnlen = param.ColumnLength,
                        paramdatatype = (long)param.DataType,
                        tokenvalue = param.Token
                    };

                    AddDataObject( paramObject );
                }

                OnPropertyChanged( BindingEventArgs.SourceSQL );
                // A property setter cannot await, so OnModifiedAsync is passed to
                // AsyncUtils.RunAndDontWait and the setter does not await it. For an existing item
                // this ends in UpdateApprovalRoleCommand.
                Meldanix.Common.Core.OnBaseStudio.AsyncUtils.RunAndDontWait( () => OnModifiedAsync( ChangeType.Unknown, BindingEventArgs.SourceSQL.PropertyName, CancellationToken.None ) );
            }
        }

        public IEnumerable<User> AssignedUsers
        {
            get
            {
                // The members are the children under the WAM ApprovalRole-User relationship key,
                // looked up on each read.
                return Repository.RelationshipManager.GetChildren< User >( this, RelationshipKeys.WAM.ApprovalRole.User );
            }
        }

        public ItemID SourceUnityScriptID
        {
            get { return GetDataObjectPropertyAsItemID( RepositoryItemType.UnityScript, dataObject.approvalrolesourceid ); }
            set
            {
                SetDataObjectProperty( dataObject.approvalrolesourceid, value, v => dataObject.approvalrolesourceid = v,
                    BindingEventArgs.SourceUnityScriptID );
            }
        }

        public bool ErrorIfNoUsers
        {
            get
            {
                // For example: with ErrorWhenNoUsersOverride set, the result is true. With neither
                // flag set and a SQL source, the result is true. With neither flag set and a Group
                // source, the result is false. With SendToErrorIfNoUsers set and the override
                // clear, the result is false for any source.
                return FlagUtility.IsFlagSet( dataObject.flags, ApprovalRoleFlags.ErrorWhenNoUsersOverride )
                    || (!FlagUtility.IsFlagSet( dataObject.flags, ApprovalRoleFlags.SendToErrorIfNoUsers )
                        && (SourceType == ApprovalRoleSourceType.SQL));
            }
            set
            {
                // The two flags are always written as opposites. Setting true sets the override
                // and clears SendToErrorIfNoUsers, which makes the getter true. Setting false does
                // the reverse, which makes the getter false whatever the source type is. Both
                // writes raise the same SendToErrorIfNoUsers event.
                SetDataObjectFlagsProperty( dataObject.flags, ApprovalRoleFlags.ErrorWhenNoUsersOverride, value,
                    v => dataObject.flags = v,
                    BindingEventArgs.SendToErrorIfNoUsers );
                SetDataObjectFlagsProperty( dataObject.flags, ApprovalRoleFlags.SendToErrorIfNoUsers, !value, v => dataObject.flags = v,
                    BindingEventArgs.SendToErrorIfNoUsers );
            }
        }

        public Task AddUserAsync( User user, CancellationToken cancellation )
        {
            var command = new AddUserToApprovalRoleCommand( this, user );
            return Repository.ExecuteCommandAsync( command, cancellation );
        }

        public Task RemoveUserAsync( User user, CancellationToken cancellation )
        {
            var command = new RemoveUserFromApprovalRoleCommand( this, user );
            return Repository.ExecuteCommandAsync( command, cancellation );
        }

        public bool ContainsUser( User user )
        {
            // Users are matched by ID and not by reference, with a linear scan. A role with no
            // users gives false.
            foreach( var approvalUser in AssignedUsers )
            {
                if( approvalUser.ID == user.ID )
                    return true;
            }

            return false;
        }

        internal static Task<WFApprovalRole> CreateAsync( Repository repository, string name, CancellationToken cancellation )
        {
            // This overload leaves approvalrolesourceid unset and adds no SQL rows.
            var itemData = CreateNewApprovalRoleItemData( repository, name, ApprovalRoleSourceType.Group );
            return CreateNewApprovalRoleFromItemDataAsync( repository, itemData, cancellation );
        }

        internal static Task<WFApprovalRole> CreateAsync( Repository repository, string name, ItemID sourceKeywordTypeID,
            CancellationToken cancellation )
        {
            var itemData = CreateNewApprovalRoleItemData( repository, name, ApprovalRoleSourceType.Keyword );
            var approvalRoleObject = itemData.GetDataObject< approvalrole >();
            // The column is written straight onto the data object before the item exists, so no
            // property-change event is raised.
            approvalRoleObject.approvalrolesourceid = sourceKeywordTypeID.DatabaseID;

            return CreateNewApprovalRoleFromItemDataAsync( repository, itemData, cancellation );
        }

        /// <summary>
        /// Creates a SQL-sourced role; the SQL row and its parameters are written from the
        /// configuration.
        /// </summary>
        internal static Task<WFApprovalRole> CreateAsync( Repository repository, string name, ApprovalRoleSQL sqlConfiguration,
            CancellationToken cancellation )
        {
            var itemData = CreateNewApprovalRoleItemData( repository, name, ApprovalRoleSourceType.SQL );

            var sqlObject = new externalconfigsql();
            // The SQL row and its parameter rows are added to the item data before the factory
            // call, so the new item starts with them and the SourceSQL getter does not need to add
            // an empty row.
            UpdateApprovalRoleSQL( sqlObject, sqlConfiguration );

            itemData.AddDataObject( sqlObject );

            foreach( var param in sqlConfiguration.ApprovalRoleSQLParams )
            {
                itemData.AddDataObject( new externalconfigsqlparam
                {
                    paramcolumnlen = param.ColumnLength,
                    paramdatatype = (long)param.DataType,
                    tokenvalue = param.Token
                } );
            }

            return CreateNewApprovalRoleFromItemDataAsync( repository, itemData, cancellation );
        }

        private static externalconfigsql UpdateApprovalRoleSQL( externalconfigsql dbObject, ApprovalRoleSQL approvalRole )
        {
            // The flags start at zero, so the stored value holds only these two bits, whatever it
            // was before. For example, UseConnectionString true with ParameterizeQuery false
            // leaves only the UseConnectionString bit set.
            var flags = (long)0;
            FlagUtility.SetFlag( ref flags, ExternalConfigSqlFlags.UseConnectionString, approvalRole.UseConnectionString );
            FlagUtility.SetFlag( ref flags, ExternalConfigSqlFlags.ParameterizeQuery, approvalRole.ParameterizeQuery );

            dbObject.connectstring = approvalRole.ConnectionString;
            dbObject.sqlstmt = approvalRole.SQLStatement;
            dbObject.flags = flags;

            return dbObject;
        }

        private static RepositoryItemData CreateNewApprovalRoleItemData( Repository repository, string name,
            ApprovalRoleSourceType sourceType )
        {
            var dbObjectApprovalRole = new approvalrole
            {
                approvalrolenum = repository.AllocateNewID( RepositoryItemType.WFApprovalRole ),
                approvalrolename = name,
                approvalrolesource = (long)sourceType
            };

            var itemData = new RepositoryItemData();
            itemData.AddDataObject( dbObjectApprovalRole );
            return itemData;
        }

        private static async Task<WFApprovalRole> CreateNewApprovalRoleFromItemDataAsync( Repository repository,
            RepositoryItemData itemData, CancellationToken cancellation )
        {
            // The item is created by the factory, OnCreated is called on it, and only then is it
            // added to the repository.
            var approvalRole =
                await RepositoryItemFactory.CreateAsync< WFApprovalRole >( repository, RepositoryItemType.WFApprovalRole, itemData,
                    cancellation );
            approvalRole.OnCreated();

            await repository.AddRepositoryItemAsync( approvalRole );

            return approvalRole;
        }

        internal static Task DeleteAsync( WFApprovalRole role )
        {
            return role.Repository.RemoveRepositoryItemAsync( role );
        }

        public static Task<RepositoryItemList< WFApprovalRole >> GetApprovalRolesAsync( Repository repository )
        {
            return repository.GetAllItemsAsync< WFApprovalRole >( RepositoryItemType.WFApprovalRole );
        }

        /// <summary>
        /// Returns null when no item with the given ID is found.
        /// </summary>
        public static WFApprovalRole FromID( Repository repository, ItemID id )
        {
            if( repository.TryGetRepositoryItem< WFApprovalRole >( id, out WFApprovalRole item ) )
            {
                return item;
            }

            return null;
        }

        /// <summary>
        /// Returns the first role that TryGetFirstItem matches for the name, or null if there is
        /// none.
        /// </summary>
        public static WFApprovalRole FromName( Repository repository, string name )
        {
            if( repository.TryGetFirstItem< WFApprovalRole >( name, RepositoryItemType.WFApprovalRole, out WFApprovalRole item ) )
            {
                return item;
            }

            return null;
        }

        internal async Task InternalAddUserAsync( User user )
        {
            // A false result from TryAddChildAsync is turned into an exception instead of a silent
            // no-op. The message names the role and the user.
            if( !await Repository.RelationshipManager.TryAddChildAsync( this, user, RelationshipKeys.WAM.ApprovalRole.User,
                CancellationToken.None ) )
            {
                throw new Exception( $"Approval Role {Name} already contains the user {user.Name}" );
            }
        }

        internal async Task InternalRemoveUserAsync( User user )
        {
            // A false result from RemoveChildAsync is turned into an exception, which names the
            // role and the user.
            if( !await Repository.RelationshipManager.RemoveChildAsync( this, user, RelationshipKeys.WAM.ApprovalRole.User,
                CancellationToken.None ) )
            {
                throw new Exception( $"Approval Role {Name} does not contain the user {user.Name}" );
            }
        }

        /// <summary>
        /// Every change to an existing item, whatever its ChangeType or property name, runs the
        /// same UpdateApprovalRoleCommand for the whole role.
        /// </summary>
        protected override Task OnModifiedExistingItemOverrideAsync( ChangeType changeType, string propertyName, CancellationToken cancellation ) =>
            Repository.ExecuteCommandAsync( new UpdateApprovalRoleCommand( this ), cancellation );

        private static readonly Func< approvalrole, long > fnGetID = o => o.approvalrolenum;
        private static readonly Action< approvalrole, long > fnSetID = ( o, v ) => o.approvalrolenum = v;

        private static readonly Func< approvalrole, string > fnGetName = o => o.approvalrolename;
        private static readonly Action< approvalrole, string > fnSetName = ( o, v ) => o.approvalrolename = v;

        /// <summary>
        /// This caches the SQL configuration. It stays null until SourceSQL is first read or set,
        /// and after that the setter is the only thing that replaces it.
        /// </summary>
        private ApprovalRoleSQL _sqlConfig;

        public class BindingEventArgs : RepositoryItemBindingEventArgs
        {
            public BindingEventArgs()
            {
            }

            public static readonly PropertyChangedEventArgs SourceType =
                PropertyHelper.CreateEventArg< WFApprovalRole, ApprovalRoleSourceType >( o => o.SourceType );

            public static readonly PropertyChangedEventArgs SourceKeywordTypeID =
                PropertyHelper.CreateEventArg< WFApprovalRole, ItemID >( o => o.SourceKeywordTypeID );

            public static readonly PropertyChangedEventArgs SourceSQL =
                PropertyHelper.CreateEventArg< WFApprovalRole, ApprovalRoleSQL >( o => o.SourceSQL );

            public static readonly PropertyChangedEventArgs SourceUnityScriptID =
                PropertyHelper.CreateEventArg< WFApprovalRole, ItemID >( o => o.SourceUnityScriptID );

            /// <summary>
            /// The field name is SendToErrorIfNoUsers, but its event is built for the
            /// ErrorIfNoUsers property, and the ErrorIfNoUsers setter raises it.
            /// </summary>
            public static readonly PropertyChangedEventArgs SendToErrorIfNoUsers =
                PropertyHelper.CreateEventArg< WFApprovalRole, bool >( o => o.ErrorIfNoUsers );
        }
    }
}
