/*
 * Loads the selected stored-script rows, limited to five columns, and wraps each one as a
 * repository item keyed by its script number for export. The serialization context builds the
 * where clause, and each row is attached to its item unchanged. If a row fails while its item is
 * built or added, its ID and the exception are logged and the exception is rethrown.
 */
using System;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Configuration.Repository.Items
{
    /// <summary>
    /// Exports stored scripts with their name, script body, LCNUM and flags.
    /// </summary>
    [RepositoryItem( RepositoryItemTypeGroup.User, RepositoryItemType.VBScriptTable, typeof( vbscripttable ),
        "vbscriptnum", "vbscriptname" )]
    internal class VBScriptHandler : RepositoryItemBase
    {
        public VBScriptHandler( RepositoryItemAttribute attrib ) : base( attrib ) { }

        public override RepositoryItemDataList Serialize( Session session, RepositoryDataAccess dataAccess, 
            SerializationContext context )
        {
            RepositoryItemDataList results = new RepositoryItemDataList( ItemType );
            // The context decides which scripts are selected, and this clause limits the column
            // query below.
            var where = this.BuildInitialSerializeWhereClause( context );

            // Only these five columns are loaded, so other vbscripttable columns are absent from
            // each exported row.
            string[] requestedColumns = new string[]
            {
                (DatabaseColumn)vbscripttable.Columns.VBSCRIPTNUM,
                (DatabaseColumn)vbscripttable.Columns.VBSCRIPTNAME,
                (DatabaseColumn)vbscripttable.Columns.VBSCRIPT, 
                (DatabaseColumn)vbscripttable.Columns.LCNUM,
                (DatabaseColumn)vbscripttable.Columns.FLAGS
            };
            foreach (GenericDataObject row in dataAccess.LoadSpecificColumnsOnly<vbscripttable>( 
                requestedColumns, where ))
            {
                // This conversion runs before the try, so a failure here escapes without the
                // logged ID message.
                long vbscriptnum = Convert.ToInt64( row[vbscripttable.Columns.VBSCRIPTNUM] );
                try
                {
                    ServerRepositoryItemData item = new ServerRepositoryItemData( vbscriptnum );
                    // The raw row is attached unchanged, so every requested column is exported as
                    // stored.
                    item.AddDataObject( row );
                    results.AddItem( item );
                }
                catch (Exception ex)
                {
                    // The failing ID is logged before rethrowing; one bad script stops the export.
                    ConfigurationLog.Write( "An error occured while serializing " + ItemType + " with ID: " + 
                        Convert.ToInt64( row[vbscripttable.Columns.VBSCRIPTNUM] ) );
                    ConfigurationLog.Write( ex );
                    throw;
                }
            }

            // An empty selection returns an empty list of this item type, not null.
            return results;
        }
    }
}
