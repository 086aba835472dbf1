using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Text.RegularExpressions;
using Meldanix.Common.Core.ExtensionMethods;
using Meldanix.DocumentComposition.Core.Data;
using Meldanix.DocumentComposition.Shared;
using Meldanix.DocumentComposition.Shared.Composer;
using Meldanix.DocumentComposition.Shared.Data;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.DocumentComposition.Composer;

namespace Meldanix.DocumentComposition.Core.Composer
{
    internal class OdbcPlaceholderData : PlaceholderData, IOdbcPlaceholderData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OdbcPlaceholderData" /> class.
        /// </summary>
        /// <param name="da">The document composition data access object.</param>
        /// <param name="templateField">Template field that this value will fill in.</param>
        /// <param name="placeholderDataList">List of all place holder data.</param>
        public OdbcPlaceholderData( DataAccess da, TemplateField templateField, PlaceholderDataList placeholderDataList )
        {
            DataAccess = da;
            TemplateField = templateField;
            PlaceholderDataList = placeholderDataList;
            IsTable = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OdbcPlaceholderData" /> class.
        /// </summary>
        /// <param name="da">The document composition data access object.</param>
        /// <param name="templateField">Template field that this value will fill in.</param>
        /// <param name="placeholderDataList">List of all place holder data.</param>
        /// <param name="isTable">If this piece of data represents a table.</param>
        public OdbcPlaceholderData( DataAccess da, TemplateField templateField, PlaceholderDataList placeholderDataList, bool isTable )
            : this( da, templateField, placeholderDataList )
        {
            IsTable = isTable;
        }

        /// <summary>
        /// Gets or sets the document composition data access object.
        /// </summary>
        /// <value>
        /// The document composition data access object.
        /// </value>
        private DataAccess DataAccess { get; set; }

        /// <summary>
        /// Gets the contents of the place holder (e.g. text, image, etc.)
        /// </summary>
        /// <value>
        /// The contents of the place holder (e.g. text, image, etc.)
        /// </value>
        public override PlaceholderContents PlaceholderContents
        {
            get
            {
                return PlaceholderContents.TEXT;
            }
        }

        /// <summary>
        /// Gets or sets the place holder data list.
        /// </summary>
        /// <value>
        /// The place holder data list.
        /// </value>
        public PlaceholderDataList PlaceholderDataList { get; set; }

        /// <summary>
        /// Gets or sets the template field.
        /// </summary>
        /// <value>
        /// The template field.
        /// </value>
        private TemplateField TemplateField { get; set; }

        /// <summary>
        /// Gets the ODBC input.
        /// </summary>
        /// <value>
        /// The ODBC input.
        /// </value>
        private OdbcInput Input
        {
            get
            {
                if( _input == null )
                {
                    // The input is loaded once per instance on first use and then kept.
                    _input = DataAccess.GetOdbcInput( TemplateField.OdbcInputID );
                }
                return _input;
            }
        }

        /// <summary>
        /// Gets the value of this placeholder data.
        /// </summary>
        /// <returns>
        /// The value of this placeholder data.
        /// </returns>
        protected override object getValue()
        {
            if( IsTable )
            {
                return GetTableValue();
            }

            return GetStringValue();
        }

        /// <summary>
        /// Gets the string value for this placeholder.
        /// </summary>
        /// <returns>The resultant string.</returns>
        private string GetStringValue()
        {
            // A string placeholder takes the named column's value from the first row. The query
            // name and column are recorded in Comments after the value has been read.
            string val = GetValues().GetFirstValueOfColumn( TemplateField.InputName );
            Comments.Add( new DocCompComments( Strings.GetString( "STR_DC_Database_Query" ), Input.Name ) );
            Comments.Add( new DocCompComments( Strings.GetString( "STR_DC_Column" ), TemplateField.InputName ) );
            return val;
        }

        /// <summary>
        /// Gets the table value for this placeholder.
        /// </summary>
        /// <returns>The resultant table.</returns>
        private TableData GetTableValue()
        {
            return GetValues();
        }

        /// <summary>
        /// Gets the values.
        /// </summary>
        /// <returns>The table values.</returns>
        private TableData GetValues()
        {
            TableData retVal;

            // Results are cached per OdbcInputID, so every placeholder sharing one query reuses
            // the rows read by the first. Only a run that reaches the end of the reader is cached;
            // test-mode rows and failed runs are rebuilt on the next call.
            if( !PlaceholderCache.OdbcInputValues.TryGetValue( TemplateField.OdbcInputID, out retVal ) )
            {
                retVal = new TableData();

                string debug = "DEBUG";

                // Test mode needs SqlText, OdbcDataSource and OdbcUserName all to equal "DEBUG"
                // exactly (case-sensitive). It returns three rows of five sample cells without
                // opening a connection and with no column names.
                if( string.Compare( Input.SqlText, debug ) == 0 && string.Compare( Input.OdbcDataSource, debug ) == 0 && string.Compare( Input.OdbcUserName, debug ) == 0 )
                {
                    MeldanixTableRow row = new MeldanixTableRow();
                    row.Add( "row 1, col 1" );
                    row.Add( "row 1, col 2" );
                    row.Add( "row 1, col 3" );
                    row.Add( "row 1, col 4" );
                    row.Add( "row 1, col 5" );
                    retVal.AddRow( row );

                    row = new MeldanixTableRow();
                    row.Add( "row 2, col 1" );
                    row.Add( "row 2, col 2" );
                    row.Add( "row 2, col 3" );
                    row.Add( "row 2, col 4" );
                    row.Add( "row 2, col 5" );
                    retVal.AddRow( row );

                    row = new MeldanixTableRow();
                    row.Add( "row 3, col 1" );
                    row.Add( "row 3, col 2" );
                    row.Add( "row 3, col 3" );
                    row.Add( "row 3, col 4" );
                    row.Add( "row 3, col 5" );
                    retVal.AddRow( row );

                    return retVal;
                }

                OdbcConnection connection = null;
                OdbcTransaction transaction = null;
                OdbcCommand command = null;
                OdbcDataReader reader = null;
                try
                {
                    if( TryOpenSafeOdbcInteraction( out connection, out transaction, out command ) )
                    {
                        reader = command.ExecuteReader();
                        // The first row is read apart from the rest because column names are
                        // collected only once, from it. An empty result gives a table with no rows
                        // and no columns.
                        if( reader.Read() )
                        {
                            MeldanixTableRow row = new MeldanixTableRow();
                            for( int i = 0; i < reader.FieldCount; i++ )
                            {
                                string name = reader.GetName( i );
                                object value = reader.GetValue( i );
                                string convertedValue = string.Empty;

                                // Binary cells in the first row become Base64 text. The loop over
                                // later rows below does the same for its binary cells.
                                if( value.GetType() == typeof( byte[] ) )
                                {
                                    convertedValue = Convert.ToBase64String( ( byte[] )value );
                                }
                                else
                                {
                                    // A DBNull value converts to an empty string. Every cell is
                                    // trimmed, so values padded to a fixed width come back without
                                    // trailing spaces.
                                    convertedValue = Convert.ToString( reader.GetValue( i ), CultureInfo.InvariantCulture ).Trim();
                                }

                                retVal.ColumnNames.Add( name );
                                row.Add( convertedValue );
                            }

                            retVal.AddRow( row );
                        }

                        while( reader.Read() )
                        {
                            MeldanixTableRow restOfRows = new MeldanixTableRow();
                            for( int i = 0; i < reader.FieldCount; i++ )
                            {
                                string name = reader.GetName( i );
                                object cell = reader.GetValue( i );
                                string value = cell is byte[] ? Convert.ToBase64String( ( byte[] )cell ) : Convert.ToString( cell, CultureInfo.InvariantCulture ).Trim();
                                restOfRows.Add( value );
                            }

                            retVal.AddRow( restOfRows );
                        }

                        // Adding the same key again would throw, but this block runs only after
                        // the cache lookup above found no entry.
                        PlaceholderCache.OdbcInputValues.Add( TemplateField.OdbcInputID, retVal );
                    }
                }
                catch( OdbcException oe )
                {
                    // ODBC errors are logged and swallowed, and whatever rows were read before the
                    // failure are returned without being cached.
                    Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Error,
                    "Document Composition", oe );
                    return retVal;
                }
                catch( Exception e )
                {
                    Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Error,
                    "Document Composition",
                    "The Username, password or database name is incorrect, and the SQL query will not be processed." );
                    Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Error,
                    "Document Composition", e );
                    throw;
                }
                finally
                {
                    // Cleanup runs in this order: reader, then transaction, then command, then
                    // connection. The transaction is never committed, so disposing it leaves
                    // nothing of the query in effect.
                    if( reader != null )
                    {
                        if( !reader.IsClosed )
                        {
                            reader.Close();
                        }

                        reader.Dispose();
                    }

                    GeneralExtensionMethods.SafeDispose( transaction );
                    GeneralExtensionMethods.SafeDispose( command );

                    if( connection != null )
                    {
                        connection.Close();
                        connection.Dispose();
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Tries to open an ODBC execution, transaction and execution command safely.
        /// </summary>
        /// <param name="connection">Newly opened ODBC execution.</param>
        /// <param name="transaction">Newly opened transaction.</param>
        /// <param name="command">Command for executing a transaction.</param>
        /// <returns>If the execution parts opened successfully.</returns>
        private bool TryOpenSafeOdbcInteraction( out OdbcConnection connection, out OdbcTransaction transaction, out OdbcCommand command )
        {
            // The connection string is built from a DSN plus user and password. No other
            // connection settings are read.
            connection = new OdbcConnection( "DSN=" + Input.OdbcDataSource + ";UID=" + Input.OdbcUserName + ";PWD=" + Input.OdbcPassword );
            connection.Open();

            // Oracle drivers get a transaction without an explicit isolation level.
            if( connection.Driver.Contains( "ORA" ) )
            {
                transaction = connection.BeginTransaction();
            }
            else
            {
                transaction = connection.BeginTransaction( System.Data.IsolationLevel.ReadUncommitted );
            }

            command = new OdbcCommand();

            // Open() has already thrown on a failed connection before this point, so these checks
            // return false only for a null transaction or empty command text. A false return skips
            // the query and leaves the result uncached.
            if( connection == null )
            {
                Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Error,
                "Document Composition", "Failed to create a connection to the specified database." );
                return false;
            }

            if( transaction == null )
            {
                Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Error,
                "Document Composition", "Failed to create transaction for the database connection." );
                return false;
            }

            command.Connection = connection;
            command.Transaction = transaction;
            // Parameters have to be added to the same command that runs the rewritten text,
            // because the "?" markers match them by position.
            command.CommandText = processSQLQuery( Input.SqlText, command.Parameters );

            if( command == null || command.Connection == null || command.Transaction == null || string.IsNullOrWhiteSpace( command.CommandText ) )
            {
                Logger.ILogger.LogWithProfile( Microsoft.Extensions.Logging.LogLevel.Error,
                "Document Composition", "Failed to create command for database connection." );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Process the SQL query to prevent sql injection and insert data from template fields.
        /// </summary>
        /// <param name="sql">Query to process.</param>
        /// <param name="parameters">Odbc parameters.</param>
        /// <returns>The processed query.</returns>
        private string processSQLQuery( string sql, OdbcParameterCollection parameters )
        {
            // Prepare SQL Query and using Parameters to prevent sql injection.
            int offset = 0;
            foreach( Match item in _sqlRegex.Matches( sql ) )
            {
                // Trim single or double quotes from both ends, then drop the leading '&'.
                string fieldName = item.Value.Trim( TRIMCHARS ).Substring( 1 );

                // Only the first template field whose name matches case-insensitively is used. A
                // reference to this placeholder's own field is skipped, so a query cannot take its
                // own value as a parameter.
                foreach( var field in PlaceholderCache.TemplateFields.Values )
                {
                    if( ( string.Compare( fieldName, field.Name, true ) == 0 ) && ( string.Compare( fieldName, TemplateField.Name, true ) != 0 ) )
                    {
                        PlaceholderData data = PlaceholderDataList.Find( field.ID );

                        // A missing or non-text placeholder leaves the quoted token in the SQL
                        // text unchanged and adds no parameter.
                        if( data == null || data.PlaceholderContents != PlaceholderContents.TEXT )
                        {
                            break;
                        }

                        parameters.AddWithValue( QMARK, data.Value );
                        // Only the current quoted '&name' token becomes "?" here, matching the
                        // single parameter added. The ? markers are positional in ODBC, so parameter
                        // count and order follow this loop.
                        sql = _sqlRegex.Replace( sql, QMARK, 1, item.Index - offset );
                        offset += item.Length - QMARK.Length;
                        break;
                    }
                }
            }

            return sql;
        }

        private const string QMARK = "?";
        /// <summary>
        /// The pattern matches a single or double quote, then '&amp;', then word characters,
        /// whitespace or '+', then a closing quote of either kind. The quotes are part of the
        /// match, so the literal's quotes are replaced as well, leaving a bare "?".
        /// </summary>
        private static Regex _sqlRegex = new Regex( "['\"]&[\\w+\\s+\\b]+['\"]", RegexOptions.Compiled );
        private static char[] TRIMCHARS = new char[] { '\'', '\"' };

        private OdbcInput _input;
    }
}
