/*
 * Reads user group rows into repository item data and builds the relationship lists that link a
 * group to its users and its institutions. Serialize loads only the number and name columns under
 * the context's where clause and wraps each row in an item keyed by the group number.
 * SerializeRelationships picks its source by relationship key. User links come from the
 * userxusergroup join table through the shared helper. Institution links are looked up per group,
 * and only when the data source uses organizational units. Any other key goes to the base class.
 */
using System;
using System.Collections.Generic;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Configuration.Repository.Items
{
    [RepositoryItem( RepositoryItemTypeGroup.User, RepositoryItemType.UserGroup, typeof( usergroup ),
        "usergroupnum", "usergroupname" )]
    internal class UserGroupHandler : RepositoryItemBase
    {
        public UserGroupHandler( RepositoryItemAttribute attrib ) : base( attrib ) { }

        public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, 
            SerializationContext context )
        {
            RepositoryItemDataList results = new RepositoryItemDataList( ItemType );
            var where = this.BuildInitialSerializeWhereClause( context );

            string[] requestedColumns = new string[] { (DatabaseColumn)usergroup.Columns.USERGROUPNUM, 
                (DatabaseColumn)usergroup.Columns.USERGROUPNAME };
            foreach (GenericDataObject row in dataAccess.LoadSpecificColumnsOnly<usergroup>( requestedColumns, where ))
            {
                // The group number becomes the item's key; it is read before the try, so only
                // failures while building or adding the item reach the log below.
                long usergroupnum = Convert.ToInt64( row[usergroup.Columns.USERGROUPNUM] );
                try
                {
                    ServerRepositoryItemData item = new ServerRepositoryItemData( usergroupnum );
                    // The loaded row itself, holding just the two requested columns, is stored as
                    // the item's data rather than a typed data object.
                    item.AddDataObject( row );
                    results.AddItem( item );
                }
                catch (Exception ex)
                {
                    // The failing group's ID is logged and the exception rethrown, so one bad row
                    // ends the whole call instead of returning a partial list.
                    ConfigurationLog.Write( "An error occured while serializing " + ItemType + " with ID: " + 
                        Convert.ToInt64( row[usergroup.Columns.USERGROUPNUM] ) );
                    ConfigurationLog.Write( ex );
                    throw;
                }
            }

            return results;
        }

        public override RepositoryRelationshipItemDataList SerializeRelationships( Session session, 
            RepositoryDataAccess dataAccess, SerializationContext context, RepositoryRelationshipKey relationshipKey )
        {
            if (relationshipKey == RelationshipKeys.Common.UserGroup.User)
            {
                // The join table's group column and user column are passed to the shared list
                // builder in that order.
                return CreateRelationshipList<userxusergroup>( relationshipKey, dataAccess, 
                    (DatabaseColumn)userxusergroup.Columns.USERGROUPNUM, (DatabaseColumn)userxusergroup.Columns.USERNUM );
            }
            else if (relationshipKey == RelationshipKeys.Common.UserGroup.Institution)
            {
                RepositoryRelationshipItemDataList results = new RepositoryRelationshipItemDataList( 
                    ItemType, relationshipKey );
                // At any other institution level the list is returned empty, so no institution
                // relationships are serialized.
                if (SystemProperties.GetSystemProperties( session.DataSourceName ).InstitutionLevel 
                    == InstitutionLevel.OrganizationalUnits)
                {
                    string[] requestedColumns = new string[] { (DatabaseColumn)usergroup.Columns.USERGROUPNUM };
                    WhereClause where = this.BuildInitialSerializeWhereClause( context );
                    foreach (GenericDataObject row in dataAccess.LoadSpecificColumnsOnly<usergroup>( 
                        requestedColumns, where ))
                    {
                        long usergroupNum = Convert.ToInt64( row[usergroup.Columns.USERGROUPNUM] );
                        RepositoryRelationshipItemData relAppFolder = new RepositoryRelationshipItemData( 
                            usergroupNum );
                        // This is a separate lookup for each group, so 50 matching groups mean 50
                        // institution queries.
                        List<long> institutionIDs = dataAccess.GetUserGroupInstitutionIDs( usergroupNum );
                        relAppFolder.AddRelationships( institutionIDs );
                        results.AddItem( relAppFolder );
                    }
                }

                return results;
            }

            else
            {
                // Keys not handled above are left to the base class.
                return base.SerializeRelationships( session, dataAccess, context, relationshipKey );
            }
        }

    }
}
