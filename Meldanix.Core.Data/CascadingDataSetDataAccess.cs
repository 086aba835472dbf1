using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Schema = FenteLor;

namespace Meldanix.Core.Data
{
   /// <summary>
   /// Base data layer class for accessing cascading dataset specific information.
   /// </summary>
   public class CascadingDataSetDataAccess : DataAccessBase
   {
      #region Constructors

      /// <summary/>
      public CascadingDataSetDataAccess ( string dataSource )
         : base ( dataSource )
      {}

      /// <summary/>
      public CascadingDataSetDataAccess ( Session session )
         : base ( session.DataSourceName )
      {}

      #endregion Constructors

      #region Operations

      /// <summary>Retrieves data set nodes on-demand based upon values passed in
      /// with a filter value. Nodes with a parent ID of the parent value passed in are
      /// compared against the filter value and compiled into a
      /// collection. Results can be very large and searches can be slow, so use wildcards
      /// on search strings at your discretion.</summary>
      /// <param name="session">The session to create keyword objects against.</param>
      /// <param name="cds">The cascading data set type which specifies the
      /// tables to navigate and which field types found at each level.</param>
      /// <param name="parentId">The ID of the parent record to use in the navigation. To get
      /// to the root nodes, pass parentId zero.</param>
      /// <param name="filter">The filter value to use against the text of each node. Can contain
      /// '%' and '_' wildcard characters.</param>
      /// <returns>A collection of nodes that matched the parent value and filter constraints
      /// or an empty collection if there are no matching nodes.</returns>
      public CascadingDataSetNodes GetDataNodes ( ISession session, CascadingDataSetInfo cds, long parentId, string filter )
      {
         // Builds one of three node queries for this data set's table: by parent only, by parent
         // and LIKE pattern, or by parent and LIKE pattern with an ESCAPE character. The table
         // suffix is formatted into the SQL text, while parent ID and filter are bound as
         // parameters.
         var source = Database.Properties;
         var query = "";
         CompiledOperation command = null;
         object[] parameters = null;
         if ( string.IsNullOrEmpty ( filter ))
         {
            // An empty or null filter means no LIKE clause, so every child of parentId is
            // returned; parentId 0 yields the root nodes.
            query = _nodeQuery1;
            var kWParams = new[]
            {
               new ParameterInfo ( DataType.Number, 0L ),
            };

            // The {0} placeholder turns into the data set ID, so for data set 12 the table becomes
            // dranerel.multidataset12.
            query = string.Format ( query, cds.CascadingDataSet.ID );
            command  = new CompiledOperation ( query, kWParams );
            parameters = new object[] { parentId };
         }
         else
         {
            // Rewrites filter in place into a LIKE pattern that matches anywhere in the value. An
            // escape string comes back only when the text needed escaping, and that decides
            // between the plain LIKE query and the LIKE ... ESCAPE query.
            DBUtils.GetLikeClauseFragments ( source, filter, DBUtils.LikeClauseOptions.Everywhere, out filter, out var escapeString );
            if ( string.IsNullOrEmpty ( escapeString ))
            {
               query = _nodeQuery2;
               var kWParams = new[]
               {
                  new ParameterInfo ( DataType.Text, 0L ),
                  new ParameterInfo ( DataType.Number, 0L ),
               };
               query = string.Format ( query, cds.CascadingDataSet.ID );
               command  = new CompiledOperation ( query, kWParams );
               parameters = new object[] { filter, parentId };
            }
            else
            {
               query = _nodeQuery3;
               // Parameter order must match the placeholder order in _nodeQuery3: pattern, escape
               // character, then parent ID.
               var kWParams = new[]
               {
                  new ParameterInfo ( DataType.Text, 0L ),
                  new ParameterInfo ( DataType.Character, escapeString.Length ),
                  new ParameterInfo ( DataType.Number, 0L ),
               };
               query = string.Format ( query, cds.CascadingDataSet.ID );
               command  = new CompiledOperation ( query, kWParams );
               // The parameter order here must match the ParameterInfo order above; a mismatch
               // binds the pattern to parentnum.
               parameters = new object[] { filter, escapeString, parentId };
            }
         }

         var results = NewDataOperation().SelectList < DataObjectList < Schema.multidataset >> ( command, parameters );

         var nodes = new CascadingDataSetNodes();
         KeywordType kt = null;

         if ( results.Count > 0 )
         {
            // Every row shares one parent, so they share one level, and the first row's dslevel
            // picks the keyword type for the whole list. dslevel is a zero-based index into
            // KeywordTypeInfo, and a level past the end of that list throws.
            var kwInfo = cds.KeywordTypeInfo.ToList()[(int) results[0].dslevel];
            kt = kwInfo.KeywordType;

            var kwNodes = results.As<Schema.multidataset, CascadingDataSetNode> ( (m, c) =>
            {
               // One keyword object is created per node, and its value comes from the stored
               // normalized text rather than being parsed from display format.
               c.Keyword = kt.CreateKeyword ( session );
               c.Keyword.SetNormalizedString ( m.keyvaluechar );
            } );
            nodes.AddRange ( kwNodes );
            // Results are returned in ascending order, if we want descending order, we can just reverse
            // the natural order retrieved.
            if ( kwInfo.Flags == CDSFlags.Descending )
            {
               // Reversing works only because every query orders by keyvaluechar ascending;
               // changing the ORDER BY would break descending lists.
               nodes.Reverse();
            }
         }

         return ( nodes );
      }

      /// <summary>Retrieves data set nodes on-demand based upon values passed in
      /// with a filter value. Nodes with a parent ID of the parent value passed in are
      /// compared against the filter value and compiled into a
      /// collection. Results can be very large and searches can be slow, so use wildcards
      /// on search strings at your discretion.</summary>
      /// <param name="session">The session to create keyword objects against</param>
      /// <param name="cds">The cascading data set type which specifies the
      /// tables to navigate and which field types found at each level.</param>
      /// <param name="parentId">The ID of the parent record to use in the navigation. To get
      /// to the root nodes, pass parentId zero.</param>
      /// <param name="filter">The filter value to use against the text of each node. Can contain
      /// '%' and '_' wildcard characters.</param>
      /// <returns>A collection of nodes that matched the parent value and filter constraints
      /// or an empty collection if there are no matching nodes.</returns>
      public CascadingDataSetNodes GetDataNodes ( ISession session, CascadingDataSet cds, long parentId, string filter )
      {
         // Same as the overload above, but this one also asks for an upper-cased pattern. The two
         // overloads can therefore match differently for the same filter.
         var source = Database.Properties;
         var query = "";
         CompiledOperation command = null;
         object[] parameters = null;
         if ( string.IsNullOrEmpty ( filter ))
         {
            query = _nodeQuery1;
            var kWParams = new[]
            {
               new ParameterInfo ( DataType.Number, 0L ),
            };

            query = string.Format ( query, cds.ID );
            command  = new CompiledOperation ( query, kWParams );
            parameters = new object[] { parentId };
         }
         else
         {
            // UpperCase is passed here only, so the LIKE pattern is upper-cased before it is
            // compared with keyvaluechar.
            DBUtils.GetLikeClauseFragments ( source, filter, DBUtils.LikeClauseOptions.Everywhere | DBUtils.LikeClauseOptions.UpperCase, out filter, out var escapeString );
            if ( string.IsNullOrEmpty ( escapeString ))
            {
               query = _nodeQuery2;
               var kWParams = new[]
               {
                  new ParameterInfo ( DataType.Text, 0L ),
                  new ParameterInfo ( DataType.Number, 0L ),
               };
               query = string.Format ( query, cds.ID );
               command  = new CompiledOperation ( query, kWParams );
               parameters = new object[] { filter, parentId };
            }
            else
            {
               query = _nodeQuery3;
               var kWParams = new[]
               {
                  new ParameterInfo ( DataType.Text, 0L ),
                  new ParameterInfo ( DataType.Character, escapeString.Length ),
                  new ParameterInfo ( DataType.Number, 0L ),
               };
               query = string.Format ( query, cds.ID );
               command  = new CompiledOperation ( query, kWParams );
               parameters = new object[] { filter, escapeString, parentId };
            }
         }

         var results = NewDataOperation().SelectList < DataObjectList < Schema.multidataset >> ( command, parameters );

         var nodes = new CascadingDataSetNodes();
         KeywordType kt = null;

         if ( results.Count > 0 )
         {
            // dslevel of the first row indexes KeywordTypeInfo and applies to all rows, because
            // they all share parentId.
            var kwInfo = cds.KeywordTypeInfo.ToList()[(int) results[0].dslevel];
            kt = kwInfo.KeywordType;

            var kwNodes = results.As<Schema.multidataset, CascadingDataSetNode> ( ( m, c ) =>
            {
               c.Keyword = kt.CreateKeyword ( session );
               c.Keyword.SetNormalizedString ( m.keyvaluechar );
            } );
            nodes.AddRange ( kwNodes );
            // Results are returned in ascending order, if we want descending order, we can just reverse
            // the natural order retrieved.
            if ( kwInfo.Flags == CDSFlags.Descending )
            {
               nodes.Reverse();
            }
         }

         return ( nodes );
      }

      /// <summary>Retrieves all cascading data set nodes queried from the given cascading data set</summary>
      public CascadingDataSetNodes GetDataNodes ( ISession session, CascadingDataSet cds )
      {
         // Loads the whole table in a single query, ordered by level, then parent, then value.
         // Grouping by parentnum below relies on this ordering to keep each parent's children
         // together and in ascending order.
         var query = string.Format ( _allNodeQuery, cds.ID ); 
         
         var ones = NewDataOperation().SelectList < DataObjectList < Schema.multidataset >> ( new CompiledOperation ( query, new ParameterInfo[0] ));

         var nodes = new CascadingDataSetNodes ();

         // Cache type info so it is not reread over and over again
         var typeInfo = cds.KeywordTypeInfo.ToList();

         // Each group holds the children of one parent, so they share a level and a keyword type.
         // Descending order is applied per group, which leaves the level and parent order
         // unchanged.
         foreach ( var parentGroup in ones.GroupInto ( ds => ds.parentnum ) )
         {
            var parentList = parentGroup.ToList ();
            var kwInfo = typeInfo[(int) parentList[0].dslevel];
            // Cache the KeywordType and session, as they will be the same for the whole
            // parent group.
            var kt = kwInfo.KeywordType;
            var kwNodes = parentList.Convert ( ( m ) =>
             {
                var node = new CascadingDataSetNode ( m ){ Keyword = kt.CreateKeyword ( session ) };
                node.Keyword.SetNormalizedString ( m.keyvaluechar );
                return ( node );
             } );
            var childNodes = new CascadingDataSetNodes ();
            childNodes.AddRange ( kwNodes );
            // Results are returned in ascending order, if we want descending order, we can just reverse
            // the natural order retrieved.
            if ( kwInfo.Flags == CDSFlags.Descending )
            {
               childNodes.Reverse ();
            }
            nodes.AddRange ( childNodes );
         }

         return ( nodes );
      }

      /// <summary>Retrieves the child cascading data set nodes of the given cascading data set which match
      /// the given parent value.</summary>
      /// <remarks>This method never manipulates the parent value. The caller is responsible for checking to
      /// see if the parent value needs to be wildcarded or further manipulated to find a match, etc.</remarks>
      /// <param name="cdsID">The ID of the cascading data set.</param>
      /// <param name="parentValues">The values of the parent nodes.</param>
      /// <returns>A long value representing a parent value which can be used in a subsequent call to this
      /// method. A null value indicates that the parent value was not found in the specified cascaded data set.</returns>
      public long? NavigateNodes ( long cdsID, IEnumerable<string> parentValues )
      {
         const long kRootParentID = 0L;
         var parentId = kRootParentID;
         // Compiled once and reused at every level, with the parent ID and the exact value bound
         // each time; no wildcards are applied.
         var verifyQuery = new CompiledOperation ( string.Format ( _verifyParentQuery, cdsID ),
                                                   new[]
                                                   {
                                                      new ParameterInfo ( DataType.Number, 0L ),
                                                      new ParameterInfo ( DataType.Character, 0L ),
                                                   } );
         // Walks down one level per value, starting from the root parent 0. An empty sequence
         // returns 0, which is the root.
         foreach ( var parentValue in parentValues )
         {
            var results = NewDataOperation().SelectList<DataObjectList<Schema.multidataset>> ( verifyQuery,
                                                                                               parentId,
                                                                                               parentValue );
            // More than one row for the same parent and value makes the path ambiguous, so it
            // throws rather than choosing one.
            if ( results.Count > 1 )
            {
               throw ( new ApplicationException ( string.Format ( "Non-unique cascading data set value '{0}' found for parent with ID# {1} in cascading data set with ID# {2}", parentValue, parentId, cdsID )));
            }
            else
            {
               if ( results.Count == 0 )
               {
                  return ( null );
               }
               // The matched node's multikeysetnum becomes the parent ID searched at the next
               // level.
               parentId = results[0].multikeysetnum;
            }
         }
         return ( parentId );
      }
      /// <summary>Retrieves information about each cascading data set.</summary>
      /// <returns>A collection containing specific information about each cascading
      /// data set found on the system or an empty collection.</returns>
      public CascadingDataSets GetCascadingDataSets ()
      {
         // Build map of CDS ID to list of CAD info
         var keywordTypeInfo = _datasetKwQuery.ExecuteList ( NewDataOperation ());
         // Three separate reads are made: keyword types, document type links and folder type
         // links. They are joined here by keyset table number.
         var docTypeInfo = _datasetDtQuery.ExecuteList ( NewDataOperation ());
         var odbTypeInfo = _datasetFtQuery.ExecuteList ( NewDataOperation ());

         // Combine CDS infos
         // First, get all Keyword infos and group by Key
         var cdsKwInfo = keywordTypeInfo.GroupBy ( (ado) => ado.GetDataObject<Schema.multikeywordset>().keysettablenum,
                                                   ado => ( ado ));
         // Next, get all DocType infos and group by Key
         var cdsDtInfo = docTypeInfo.GroupBy ( (ado) => ado.GetDataObject<Schema.doctypexmultikey>().mulkeysetablenum,
                                               ado => ( ado ));
         // Next, get all FolderType infos and group by Key
         var cdsOdbInfo = odbTypeInfo.GroupBy ( (ado) => ado.GetDataObject<Schema.foldtypexmultikey>().mulkeysetablenum,
                                                ado => ( ado ));

         // Create the list of CDSs and fill in matching CDS infos
         var results = new List<CascadingDataSet>();
         // Only sets that have at least one keyword type row produce a result; document or folder
         // type links with no keyword row are dropped.
         foreach ( var kwInfoGroup in cdsKwInfo )
         {
            var tableNum = kwInfoGroup.Key;
            var kwInfo = kwInfoGroup.Select ( (g) =>( g ));
            // Each pass scans every document type group and every folder type group. A set with no
            // links gets empty sequences, not null.
            var dtInfo = ( from g in cdsDtInfo where g.Key == tableNum select g ).SelectMany ( (g) => ( g ));
            var odbInfo = ( from g in cdsOdbInfo where g.Key == tableNum select g ).SelectMany ( (g) => ( g ));
            var cdsInfo = new CascadingDataSet ( DataSourceName, kwInfo, dtInfo, odbInfo );
            results.Add ( cdsInfo );
         }

         return new CascadingDataSets ( results );
      }

      /// <summary>Adds a new entry to the multikeysetmaxnum table. This table
      /// is used by OnBase to track the next maximum node number for the table</summary>
      /// <param name="keysettablenum">Keyset table number</param>
      /// <param name="maxnum">Maximum node ID for the table.</param>
      public void AddMultiKeySetMaxNumEntry(long keysettablenum, long maxnum)
      {
         var data = new Schema.multikeysetmaxnum();
         data.keysettablenum = keysettablenum;
         data.maxnum = maxnum;
         // Each call inserts a new row; nothing here checks whether an entry for this table
         // already exists.
         NewDataOperation().Insert(data);
      }
      /// <summary>Creates the database table that will be used for the cascading data set.</summary>
      public void CreateCascadingDataSetTable(long keysettablenum)
      {
         CoreTableFactory.CreateCascadingDataSetTable(DataSourceName, keysettablenum);
      }

      #endregion Operations

      #region Data members
      /// <summary>Query for cascading data sets keyword types</summary>
      private static IQuery _datasetKwQuery = Select.Columns ( Schema.mulkeysetkeytype.Columns.All, Schema.multikeywordset.Columns.All )
                                                    .From ( new Schema.multikeywordset() ).InnerJoin ( new Schema.mulkeysetkeytype() )
                                                    .On.Column ( Schema.multikeywordset.Columns.KEYSETTABLENUM )
                                                       .Equals.Column ( Schema.mulkeysetkeytype.Columns.KEYSETTABLENUM )
                                                    .OrderAscendingBy.Column ( Schema.multikeywordset.Columns.KEYSETTABLENUM )
                                                    .OrderAscendingBy.Column ( Schema.mulkeysetkeytype.Columns.SEQNUM )
                                              .EndQuery;

      /// <summary>Query for cascading data sets doctype mappings</summary>
      private static IQuery _datasetDtQuery = Select.From ( new Schema.doctypexmultikey() ).InnerJoin ( new Schema.multikeywordset() )
                                                    .On.Column ( Schema.multikeywordset.Columns.KEYSETTABLENUM )
                                                       .Equals.Column ( Schema.doctypexmultikey.Columns.MULKEYSETABLENUM )
                                                    .OrderAscendingBy.Column ( Schema.doctypexmultikey.Columns.MULKEYSETABLENUM )
                                              .EndQuery;

      /// <summary>Query for cascading data sets foldertype mappings</summary>
      private static IQuery _datasetFtQuery = Select.From ( new Schema.foldtypexmultikey() ).InnerJoin ( new Schema.multikeywordset() )
                                                    .On.Column ( Schema.multikeywordset.Columns.KEYSETTABLENUM )
                                                       .Equals.Column ( Schema.foldtypexmultikey.Columns.MULKEYSETABLENUM )
                                                    .OrderAscendingBy.Column ( Schema.foldtypexmultikey.Columns.MULKEYSETABLENUM )
                                              .EndQuery;

      /// <summary>
      /// {0} is filled with the data set ID by string.Format, and ? marks a bound parameter.
      /// </summary>
      private static string _nodeQuery1 = "SELECT * FROM dranerel.multidataset{0} WHERE parentnum = ? ORDER BY keyvaluechar ASC";
      private static string _nodeQuery2 = "SELECT * FROM dranerel.multidataset{0} WHERE keyvaluechar LIKE ? AND parentnum = ? ORDER BY keyvaluechar ASC";
      private static string _nodeQuery3 = "SELECT * FROM dranerel.multidataset{0} WHERE keyvaluechar LIKE ? ESCAPE ? AND parentnum = ? ORDER BY keyvaluechar ASC";
      /// <summary>
      /// The ordering by dslevel then parentnum is what the whole-table GetDataNodes overload
      /// relies on when it groups by parent.
      /// </summary>
      private static string _allNodeQuery = "SELECT * FROM dranerel.multidataset{0} ORDER BY dslevel, parentnum, keyvaluechar ASC";
      private static string _verifyParentQuery = "SELECT * FROM dranerel.multidataset{0} WHERE parentnum = ? AND keyvaluechar = ?";

      #endregion Data members
   }
}
