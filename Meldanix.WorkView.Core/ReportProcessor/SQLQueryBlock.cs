/*
 * Runs a SQL query as an iterative report block and hands each result row to the report as a
 * ReportableItem. InitializeIteration checks the configuration switch, gathers addsqlparameter
 * settings as bound parameters, replaces {…} placeholders in the query text and opens a data
 * reader inside a transaction scope. GetNextObject then turns one row per call into an item, and
 * ShutdownIteration closes the reader and rolls the transaction back. The reader and the
 * transaction scope are held in fields between these calls, so InitializeIteration must run before
 * GetNextObject.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;

using Meldanix;
using Meldanix.Common.Core;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;

using Meldanix.WorkView.Core.Data;

namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// SQLQueryBlock is executed to obtain a dataset for the purpose of generating report objects.
	/// SQLQueryBlock supports the addition of parameters via standard block parameters.
	/// The SQLQueryBlock consists of a query stored on one line of text, and is terminated by the Endsqlquery
	/// marco action.  
	/// </summary>
	internal class SQLQueryBlock : IterativeTemplateBlock
	{
		private static string _strSQLQueryBlockEnabled = ConfigurationManager.AppSettings[ "WVEnableRP20SQLQueryBlocks" ];
		private IDataReader _reader;
		private TemplateBlockList _parameterTags;
		private TransactionScope _transactionScope;

		internal SQLQueryBlock( TemplateBlock parent, string filterSpec )
			: base( parent, MacroType.Filter, filterSpec )
		{
			MaintainsDataCount = true;
		}

		/// <summary>
		/// The switch value is read once when the type is initialized; only text that
		/// Boolean.TryParse reads as true enables the block, so a missing, empty or unparsable
		/// value leads to the exception.
		/// </summary>
		private static void EnsureSQLQueryBlockOptionIsEnabled()
		{
			bool _bSQLQueryBlockEnabled = false;
			if ( StringUtils.IsNullOrEmpty( _strSQLQueryBlockEnabled ) )
				_bSQLQueryBlockEnabled = false;
			else if ( !Boolean.TryParse( _strSQLQueryBlockEnabled, out _bSQLQueryBlockEnabled ) )
				_bSQLQueryBlockEnabled = false;
			if ( !_bSQLQueryBlockEnabled )
				throw new Exception( "System is not configured for RP-2.0 SQLQueryBlock use." );
		}

		protected override bool InitializeIteration( object sourceObject )
		{
			EnsureSQLQueryBlockOptionIsEnabled();
			// The Setting children are extracted on the first iteration and cached, so later
			// iterations reuse the same list.
			if ( _parameterTags == null )
				_parameterTags = ExtractComponentsOfType( MacroType.Setting );

			List<ParameterInfo> parameterList = new List<ParameterInfo>( _parameterTags.Count );
			// Only settings named addsqlparameter become parameters, in the order they appear;
			// appendParameter later inserts placeholder values among them by counting '?' marks.
			foreach ( Setting paramsfTag in _parameterTags )
			{
				if ( paramsfTag.SettingName == "addsqlparameter" )
				{
					object pValue = resolveValue( sourceObject, paramsfTag.ValueParts[ 0 ] );
					DataType dataType = DataType.Undefined;
					// Integers map to Integer, strings to Varchar, decimals to Decimal and dates
					// to DateTime; any other type, including null, stays Undefined.
					if ( ( pValue is long || pValue is Int32 ) )
						dataType = DataType.Integer;
					else if ( ( pValue is string ) )
					{
						string strTester = pValue.ToString().Trim();
						// After trimming, a string that starts with a double quote loses its first
						// and last characters, so "abc" becomes abc.
						if ( strTester.Length >= 2 && strTester[ 0 ] == '"' )
							strTester = strTester.Substring( 1, ( strTester.Length - 2 ) );
						pValue = strTester;
						dataType = DataType.Varchar;
					}
					else if ( ( pValue is decimal ) )
						dataType = DataType.Decimal;
					else if ( ( pValue is DateTime ) )
						dataType = DataType.DateTime;
					parameterList.Add( new ParameterInfo( dataType, 0, pValue ) );
				}
			}

			GenericDataAccess gda = new GenericDataAccess( Session.DataSourceName );
			_transactionScope = gda.ObtainTransactionScope();
			var dataOperation = gda.NewDataOperation();

			string sqlToExecute = _blockDetail;
			// Query text that does not start with a letter is first resolved as a value, so the
			// SQL itself can come from the report data or a variable.
			if ( !Char.IsLetter( sqlToExecute[ 0 ] ) )
				sqlToExecute = resolveValue( sourceObject, sqlToExecute );

			// Placeholders are replaced before the check below, so values spliced into the text
			// are checked as well.
			sqlToExecute = replaceParameters( sourceObject, sqlToExecute, parameterList ).Trim();
			checkSQLForBadThings( sqlToExecute );
			_reader = dataOperation.ExecuteReader
				( new CompiledOperation( sqlToExecute, parameterList.ToArray() ) );

			return true;
		}

		protected override object GetNextObject()
		{
			if ( _reader.Read() )
			{
				ReportableItem rableItem = createElementFromReader( _reader );

				return rableItem;
			}
			return null;
		}

		protected override bool ShutdownIteration()
		{
			if ( _reader != null )
			{
				_reader.Close();
				_reader.Dispose();
				_reader = null;
			}
			if ( _transactionScope != null )
			{
				// The transaction is rolled back rather than committed, so changes made through it
				// are not kept.
				_transactionScope.Rollback();
				_transactionScope.Dispose();
				_transactionScope = null;
			}
			return true;
		}

		/// <summary>
		/// Each column becomes an entry under its own name plus a companion entry holding its
		/// trimmed database type name; a column amount also yields $__amount_datatype.
		/// </summary>
		private ReportableItem createElementFromReader( IDataReader reader )
		{
			ReportableItem item = new ReportableItem( "item" );
			for ( int ixField = 0; ixField < reader.FieldCount; ixField++ )
			{
				item[ reader.GetName( ixField ) ] = reader.GetValue( ixField );
				object txtType = reader.GetDataTypeName( ixField );
				if ( txtType is string )
					txtType = txtType.ToString().Trim();
				item[ "$__" + reader.GetName( ixField ) + "_datatype" ] = txtType;
			}
			return item;
		}

		/// <summary>
		/// Copies the text between placeholders into a new builder; a '{' followed by #, %, @ or ~
		/// goes to appendParameter, which returns where copying resumes, and any other '{' is
		/// copied as is. A '{' among the last two characters is left to the final copy.
		/// </summary>
		private string replaceParameters( object sourceObject, string source, List<ParameterInfo> parameterList )
		{
			int nextStartOfBackfill = 0;
			int ixNextParameter = source.IndexOf( '{' );
			if ( ixNextParameter == -1 )
				return source;
			StringBuilder sb = new StringBuilder( source.Length + 200 );
			while ( ( ixNextParameter != -1 ) && ( ixNextParameter < ( source.Length - 2 ) ) )
			{
				sb.Append( source.Substring( nextStartOfBackfill, ixNextParameter - nextStartOfBackfill ) );
				switch ( source[ ixNextParameter + 1 ] )
				{
					case '#':
					case '%':
					case '@':
					case '~':
						nextStartOfBackfill = appendParameter( sourceObject, sb, source, ixNextParameter, parameterList );
						break;
					default:
						sb.Append( '{' );
						nextStartOfBackfill = ( ixNextParameter + 1 );
						break;
				}
				ixNextParameter = source.IndexOf( '{', nextStartOfBackfill );
			}
			sb.Append( source.Substring( nextStartOfBackfill ) );
			return sb.ToString();
		}

		private int appendParameter( object sourceObject, StringBuilder sb, string source, int ix, List<ParameterInfo> parameterList )
		{
			// With no closing brace the '{' is copied literally and scanning resumes one character
			// later.
			int endParam = source.IndexOf( '}', ix );
			if ( endParam == -1 )
			{
				sb.Append( '{' );
				ix++;
				return ix;
			}
			string paramToResolve = source.Substring( ( ix + 1 ), ( endParam - ix - 1 ) );
			// The leading marker is taken before resolveValue replaces the text with its value.
			char valueSource = paramToResolve[ 0 ];
			paramToResolve = resolveValue( sourceObject, paramToResolve );
			if ( valueSource == '@' || valueSource == '#' )
			{
				// A value from the report data or a variable is bound as a parameter, taking its
				// place among the "?"s written before it. Quotes written around the placeholder
				// are dropped, as the parameter is a string. Inside a longer literal a value
				// cannot be bound, so its quotes are doubled and it stays within that literal.
				bool inLiteral = sb.ToString().Count( c => c == '\'' ) % 2 == 1;
				// Example: sb ends with name = ' and the source continues '{@n}'; the opening
				// quote is removed, the closing one is skipped, and the value is bound as ?
				// instead.
				if ( inLiteral && sb[ sb.Length - 1 ] == '\'' && endParam + 1 < source.Length && source[ endParam + 1 ] == '\'' )
				{
					sb.Length--;
					endParam++;
					inLiteral = false;
				}
				if ( inLiteral )
				{
					paramToResolve = paramToResolve.Replace( "'", "''" );
				}
				else
				{
					// The value is inserted at the count of '?' already written, so its list
					// position matches its marker; in a = ? and b = {@x} it lands at index 1.
					parameterList.Insert( sb.ToString().Count( c => c == '?' ), new ParameterInfo( DataType.Varchar, 0, paramToResolve ) );
					paramToResolve = "?";
				}
			}
			// Values marked % or ~ are written into the SQL text as resolved.
			sb.Append( paramToResolve );
			// Returns the index just past the closing brace, or past the closing quote when that
			// quote was consumed.
			return ++endParam;
		}

		private void checkSQLForBadThings( string sql )
		{
			bool bad = false;
			// Any occurrence of commit, in any letter case and even inside a longer word, makes
			// the query rejected.
			bad |= StringUtils.Contains( sql, "commit", StringComparison.InvariantCultureIgnoreCase );
			if ( bad )
			{
				throw
					new Exception ( ServiceProvider.GetRequiredService<ICoreAbsStrings>().GetString( "STR_RC_WV_WORD_COMMIT_NOT_ALLOWED" ) );
			}
		}
	}
}
