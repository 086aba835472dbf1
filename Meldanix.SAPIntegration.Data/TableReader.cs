/*
 * Reads rows from an SAP table through RFC_READ_TABLE, building the request from field names and
 * WHERE-clause lines added beforehand. GenerateRequiredSAPObjects must run before Read, since it
 * creates the function object that Read fills and invokes. Clear resets the request and the result
 * set between queries. Read sends the base class's delimiter, row count and skip settings, then
 * cuts each returned data line into named values using the offset and length SAP reports for each
 * field.
 */
using System;
using System.Collections;
using System.Text;
using SAP.Middleware.Connector;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.SAPIntegration.Common.Data;
using System.Linq;

namespace Meldanix.SAPIntegration.Data
{
  /// <summary>
  /// Summary description for TableReader.
  /// </summary>
  class TableReader : SAPTableReader
  {
    #region Private members
    /// <summary>
    /// Created by GenerateRequiredSAPObjects and reused by every Read; it stays null until that
    /// call.
    /// </summary>
    protected IRfcFunction _bapiRfcFunction = null;
    #endregion

    #region Protected members
    protected TAB512Table _data = new TAB512Table();
    /// <summary>
    /// Starts as the requested field list. After each call it is replaced by the FIELDS table SAP
    /// returns, whose Offset and Length drive ProcessResults.
    /// </summary>
    protected RFC_DB_FLDTable _fields = new RFC_DB_FLDTable();
    protected RFC_DB_OPTTable _options = new RFC_DB_OPTTable();
    #endregion

    #region Constructor - TableReader
    
    /// <summary>
    /// Constructor - TableReader
    /// </summary>
    /// <param name="dest">Destination object</param>
    public TableReader( SAPDestination dest )
      : base( dest )
    {
    } //end Constructor

    #endregion

    #region Override - GenerateRequiredSAPObjects
    public override void GenerateRequiredSAPObjects()
    {
      _bapiRfcFunction = _destination.Repository.CreateFunction( "RFC_READ_TABLE" );
    } // end method GenerateRequiredSAPObjects

    #endregion

    #region Override Properties
    private RFC_DB_FLDTable Fields
    {
      get
      {
        return _fields;
      }//end get 
    }//end property Fields
    #endregion

    #region Override Methods

    /// <summary>
    /// Appends the field to the RFC_DB_FLD
    /// </summary>
    /// <param name="fieldName"></param>
    public override void AddQueryField( string fieldName )
    {
      RFC_DB_FLD  _field = new RFC_DB_FLD();
      _field.Fieldname = fieldName;
      _fields.Add( _field );
    } // end method AddQueryFeild

    /// <summary>
    /// Appends the RFC_DB_OPT
    /// </summary>
    /// <param name="clauseText"></param>
    public override void AddWhereClause( string clauseText )
    {
      RFC_DB_OPT _option = new RFC_DB_OPT();
      _option.Text = clauseText;
      _options.Add( _option );
    } // end method AddWhereClause

    /// <summary>
    /// Clears the collections
    /// </summary>
    public override void Clear()
    {
      _data.Clear();
      _fields.Clear();
      _options.Clear();
      _results.Clear();
    } // end method Clear

    /// <summary>
    /// Executes the "RFC_READ_TABLE" FM and returns the results
    /// </summary>
    /// <param name="results"></param>
    /// <returns></returns>
    public override string Read( out ResultSet results )
    {
      string exception = null;
      results = null;

      try
      {
        //set the values
        _bapiRfcFunction.SetValue( "DELIMITER", _delim );
        _bapiRfcFunction.SetValue( "NO_DATA", _noData );
        _bapiRfcFunction.SetValue( "QUERY_TABLE", _qTable );  
        _bapiRfcFunction.SetValue( "ROWCOUNT", _rowCount );
        _bapiRfcFunction.SetValue( "ROWSKIPS", _rowSkip );
        _bapiRfcFunction.SetValue( "FIELDS", RFCDataUtil.RfcTypeArrayToRfcTable( _fields, _destination ) );
        _bapiRfcFunction.SetValue( "OPTIONS", RFCDataUtil.RfcTypeArrayToRfcTable( _options, _destination ) );

        //Call the function
        _bapiRfcFunction.Invoke( _destination );

        //load the table string to the object
        _data = RFCDataUtil.RfcTableToRfcTypeTable<TAB512Table, TAB512>( _bapiRfcFunction.GetTable("DATA") );
        _fields = RFCDataUtil.RfcTableToRfcTypeTable<RFC_DB_FLDTable, RFC_DB_FLD>( _bapiRfcFunction.GetTable("FIELDS") );

        //Exception handling
        if (!NoData)
          if (_data is null || _data.Count == 0)
          {
            results = _results;
            return "No data found.";
          }
        
        // In NoData mode only field metadata comes back, so a single row is added that maps each
        // field name to BLANK_DATA.
        if ( NoData )
        {
          if ( _fields != null )
          {
            Hashtable row = new Hashtable();
            foreach ( RFC_DB_FLD fieldRow in _fields )
            {
              row.Add( fieldRow.Fieldname, BLANK_DATA );
            }
            _results.AddRow( row );
          }
        }
        else
          if ( _data != null && _data.Count > 0 )
            ProcessResults();
      }
      catch ( RfcCommunicationException ) //exceptions which can be recovered
      {
        // Rethrown untouched, ahead of the broader RfcBaseException handler below.
        throw;
      }
      catch ( RfcAbapException abx )
      {
        // ABAP errors are not rethrown; the caller gets the ABAP message number as the returned
        // string.
        exception = abx.AbapMessageNumber;
      }
      catch ( RfcBaseException rbase )
      {
        // Other RFC errors are logged with the table, the field names and the option lines that
        // were sent, then rethrown.
        StringBuilder sb = new StringBuilder();
        sb.Append( "Table: " + _qTable );
        if ( _fields != null )
          foreach ( RFC_DB_FLD f in _fields ) sb.Append( "\nFields: " + f.Fieldname );
        foreach ( RFC_DB_OPT o in _options ) sb.Append( "\nOptions: " + o.Text );
        Exception ex = new Exception( sb.ToString() );
        Meldanix.Logging.ErrorViewerWriter.Write( ex, true );

        exception = rbase.HResult.ToString();
        throw;
      }

      // On success the returned string is null. Rows are added to _results, so Reads with no Clear
      // in between keep adding rows to the same set.
      results = _results;

      return exception;
    } // end method Read
    #endregion Methods


    #region Private
    /// <summary>
    /// Each DATA line gives one row: the Length and Offset of every field are passed with the
    /// line's Wa text to ParseTableRow. Hashtable.Add throws ArgumentException if two fields share
    /// a name.
    /// </summary>
    private void ProcessResults()
    {
      foreach ( TAB512 tuple in _data )
      {
        Hashtable row = new Hashtable();
        foreach ( RFC_DB_FLD fieldRow in _fields )
        {
          string value = ParseTableRow( fieldRow.Length, fieldRow.Offset, tuple.Wa );
          row.Add( fieldRow.Fieldname, value );
        }
        _results.AddRow( row );
      }
    }
    #endregion Private
  }//end class
}//end namespace
