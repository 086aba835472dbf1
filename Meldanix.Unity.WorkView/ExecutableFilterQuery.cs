/*
 * Runs a filter query through the application's filter query service and turns the XML reply into
 * a DataTable and a list of result items. Execute sends the query, its constraint and sort lists
 * and a row limit to the service. ConstructDataTable then loads the XML, builds one column per
 * Field heading with CreateDataTable, and fills the rows with AddRows. The parsed table is kept in
 * _resultTable. The result list is one instance shared across calls: each parse clears and refills
 * it, so a list returned earlier changes when the query runs again. ExecuteCount asks the service
 * for the count only and parses nothing.
 */
using System;
using System.Data;
using System.Linq;
using System.Xml;

namespace Meldanix.Unity.WorkView;

/// <summary>
/// A filter query that can be executed.
/// </summary>
public class ExecutableFilterQuery : ModifiableFilterQuery
{
    #region Private Vars

    /// <summary>
    /// Holds the table from the latest parse and is replaced on each ConstructDataTable call.
    /// </summary>
    private DataTable? _resultTable;
    /// <summary>
    /// A single result list reused by every parse; ConstructDataTable clears it before AddRows
    /// appends to it.
    /// </summary>
    private readonly FilterQueryResultItemList _queryResults = new();

    #endregion

    /// <summary>
    /// Creates an ExecutableFilterQuery instance that queries on the given Application.
    /// </summary>
    protected ExecutableFilterQuery(Meldanix.Unity.Application app)
        : base( app )
    {
    }

    /// <summary>
    /// Creates an ExecutableFilterQuery instance that executes the specified Filter on the given Application.
    /// </summary>
    protected ExecutableFilterQuery(Meldanix.Unity.Application app, Filter filter)
        : base( app, filter )
    {
    }

    #region Public Methods

    /// <summary>
    /// Executes the query, returning a FilterQueryResultItem for each document that 
    /// meets the filter's constraints.
    /// </summary>
    public virtual FilterQueryResultItemList Execute(long maximum)
    {
        // Passes the ConstraintList and SortList fields directly, so constraints and sorts are not
        // fetched from the filter here unless Constraints or Sorts was read before.
        string xml = Application.CoreContext.FilterQueryServiceAccess.Execute( this, ConstraintList, SortList, maximum );

        FilterQueryResultItemList? results = null;

        // An empty or null reply leaves results null, so callers get null rather than an empty
        // list.
        if (!String.IsNullOrEmpty( xml ))
        {
            results = ConstructDataTable( xml );
        }

        return results;
    }

    /// <summary>
    /// Executes the query, returning the number of query results.
    /// </summary>
    public virtual long ExecuteCount()
    {
        return Application.CoreContext.FilterQueryServiceAccess.ExecuteCount( this, ConstraintList, SortList );
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Adds the parsed rows to the datatable.
    /// </summary>
    protected DataTable AddRows(XmlDocument doc, DataTable datatable)
    {
        // Headings and data rows are matched by position: the j-th "it" node of a FieldData row
        // takes its type from the j-th Field heading and goes into column j, which CreateDataTable
        // built in the same order.
        var headingNodes = doc.SelectNodes( "rmViewData/Fields/Field" );
        var vals = doc.SelectNodes( "rmViewData/FieldData" );
        for (var i = 0; i < vals.Count; i++)
        {
            var thisRow = vals.Item( i );
            var noteNodes = thisRow.SelectNodes( "it" );
            var row = datatable.NewRow();
            for (var j = 0; j < noteNodes.Count; j++)
            {
                var dataType = Convert.ToInt64( headingNodes.Item( j ).Attributes!["dataType"]!.Value );

                var textNode = noteNodes.Item( j );
                // Empty cells are skipped, so that column keeps DBNull for this row instead of a
                // parsed value.
                if (String.IsNullOrEmpty( textNode.InnerText ))
                {
                    continue;
                }
                // The numeric dataType picks the conversion: 0 and 1 parse to long; 2, 3 and 15 to
                // decimal; 4 and 5 to DateTime; 9 to a True/False string; any other code keeps the
                // raw text.
                switch (dataType)
                {
                    //datatype
                    //AttributeType.Integer,
                    case 0:
                        row[j] = Convert.ToInt64( textNode.InnerText );
                        break;

                    //AttributeType.Relation,
                    case 1:
                        row[j] = Convert.ToInt64( textNode.InnerText );
                        break;

                    //AttributeType.Float,
                    case 2:
                        row[j] = Convert.ToDecimal( textNode.InnerText );
                        break;

                    //AttributeType.Currency,
                    //AttributeType.Decimal,
                    case 3:
                    // Fall through to case 15
                    case 15:
                        row[j] = Convert.ToDecimal( textNode.InnerText );
                        break;

                    //AttributeType.DateTime,
                    case 4:
                        row[j] = Convert.ToDateTime( textNode.InnerText );
                        break;

                    //AttributeType.Date,
                    case 5:
                        row[j] = Convert.ToDateTime( textNode.InnerText );
                        break;

                    //AttributeType.Alphanumeric,
                    //AttributeType.UserAlphanumeric,
                    case 6:
                        row[j] = textNode.InnerText;
                        break;

                    //AttributeType.FormattedText,
                    //AttributeType.EncryptedAlphanumeric,
                    case 7:
                        row[j] = textNode.InnerText;
                        break;

                    case 9:
                        // Only the exact text 1 gives the string True; 0, true or any other text
                        // gives False.
                        row[j] = (textNode.InnerText == "1").ToString();
                        break;

                    default:
                        row[j] = textNode.InnerText;
                        break;
                }
            }

            // Each data row is added to the table and also becomes one result item below.
            datatable.Rows.Add( row );

            // A row without an ObjectID node gets object id 0.
            var objIdNode = thisRow.SelectSingleNode( "ObjectID" );
            var objId = 0L;
            if (objIdNode != null)
            {
                objId = Convert.ToInt64( objIdNode.InnerText );
            }

            // Keys are the column names, looked up ignoring case under the current culture; cells
            // that were skipped hold DBNull.Value.
            var valuesByDisplayName = row.Table.Columns.Cast<DataColumn>()
                                         .ToDictionary( c => c.ColumnName,
                                                        c => row[c],
                                                        StringComparer.CurrentCultureIgnoreCase );
            _queryResults.Add( new FilterQueryResultItem( Application, valuesByDisplayName, Class, objId ) );
        }

        return datatable;
    }

    /// <summary>
    /// Parses the given xml for results, constructing the datatable and adding
    /// the results.
    /// </summary>
    protected FilterQueryResultItemList ConstructDataTable(string resultXml)
    {
        // No resolver is attached to the document, so external references in the reply are not
        // fetched while loading.
        var doc = new XmlDocument { XmlResolver = null };
        SecureXmlUtility.LoadXmlWithoutDtd( doc, resultXml );

        // The table must exist with all its columns before AddRows fills cells by position. The
        // shared list is cleared only after the table is built, so if CreateDataTable fails, the
        // previous results remain.
        _resultTable = CreateDataTable( doc );
        _queryResults.Clear();
        AddRows( doc, _resultTable );

        return _queryResults;
    }

    /// <summary>
    /// Creates a datatable with nothing but Headings.
    /// </summary>
    protected DataTable CreateDataTable(XmlDocument doc)
    {
        // Uses the same heading path as AddRows, which keeps column order and cell order aligned.
        var headings = doc.SelectNodes( "rmViewData/Fields/Field" );
        DataTable? datatable = null;
        try
        {
            datatable = new DataTable();
            // When two headings share a dottedAddress, the later one is named by its inner text
            // plus its index; for example, heading text Name at index 3 becomes column Name3.
            for (var i = 0; i < headings.Count; i++)
            {
                var thisHeading = headings.Item( i );
                try
                {
                    datatable.Columns.Add( thisHeading!.Attributes!["dottedAddress"]!.Value );
                }
                catch (DuplicateNameException)
                {
                    // quicklink columns can have the same name.
                    datatable.Columns.Add( thisHeading!.InnerText + i );
                }
            }

            return datatable;
        }
        catch
        {
            // On any other failure the partly built table is disposed and the exception rethrown,
            // so the caller never receives a partial table.
            datatable?.Dispose();
            throw;
        }
    }

    #endregion
}
