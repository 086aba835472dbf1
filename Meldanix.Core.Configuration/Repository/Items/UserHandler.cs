/*
 * Turns user account rows into repository item data. Serialize loads five columns under the
 * context's where clause. For each row it builds a typed UserAccountData keyed by the user number
 * and adds it to the result list. A failure for one row is logged with that user's ID and
 * rethrown, ending the whole call.
 */
using System;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using static Meldanix.Configuration.Repository.Items.User;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Exceptions;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Configuration.Repository.Items
{
    [RepositoryItem( RepositoryItemTypeGroup.User, RepositoryItemType.User, typeof( useraccount ),
        "usernum", "username" )]
    internal class UserHandler : RepositoryItemBase
    {
        public UserHandler( RepositoryItemAttribute attrib ) : base( attrib ) { }

        /// <summary>
        /// Serializes OnBase users
        /// </summary>
        public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, 
            SerializationContext context )
        {
            RepositoryItemDataList results = new RepositoryItemDataList( ItemType );
            var where = this.BuildInitialSerializeWhereClause( context );

            // UserAccountData is filled only from these columns, so a new field there needs its
            // column added here as well.
            string[] requestedColumns = new string[]
            {
                (DatabaseColumn)useraccount.Columns.USERNUM,
                (DatabaseColumn)useraccount.Columns.USERNAME,
                (DatabaseColumn)useraccount.Columns.REALNAME,
                (DatabaseColumn)useraccount.Columns.INSTITUTION,
                (DatabaseColumn)useraccount.Columns.LICENSEFLAG
            };
            foreach (GenericDataObject row in dataAccess.LoadSpecificColumnsOnly<useraccount>( requestedColumns, where ))
            {
                // Read outside the try, so a bad user number fails without the log entry below.
                long usernum = Convert.ToInt64( row[useraccount.Columns.USERNUM] );

                try
                {
                    ServerRepositoryItemData item = new ServerRepositoryItemData( usernum );
                    // Convert.ToInt64 throws on values it cannot convert, such as DBNull, so an
                    // unusable license flag or institution ends in the catch below; a null name
                    // converts to an empty string.
                    item.AddObject( new UserAccountData
                    {
                        ID = usernum,
                        Name = Convert.ToString( row[useraccount.Columns.USERNAME] ),
                        RealName = Convert.ToString( row[useraccount.Columns.REALNAME] ),
                        LicenseFlag = Convert.ToInt64( row[useraccount.Columns.LICENSEFLAG] ),
                        Institution = Convert.ToInt64( row[useraccount.Columns.INSTITUTION] )
                    } );
                    results.AddItem( item );
                }
                catch (Exception ex)
                {
                    // The ID is logged and the exception rethrown, so the caller gets no partial
                    // list.
                    ConfigurationLog.Write( "An error occured while serializing " + ItemType + " with ID: " +
                        Convert.ToInt64( row[useraccount.Columns.USERNUM] ) );
                    ConfigurationLog.Write( ex );
                    throw;
                }
            }

            return results;
        }
    }
}
