using Microsoft.Extensions.Logging;
using System;
using Meldanix.Logging;

namespace Meldanix.SAPIntegration
{
	/// <summary>
	/// Base class for reading SAP table records.
	/// </summary>
	public abstract class SAPTableReader : BaseDataServiceObjectForRfc
	{
		/// <summary>
		/// NO_DATA is the flag value for a true NoData; BLANK_DATA is not referenced in this class.
		/// </summary>
		public static string NO_DATA="X";
		public static string BLANK_DATA="NoData";
		
		protected string _qTable = "";
		protected string _delim = "";
		protected string _noData = NO_DATA;
		
		protected int _rowCount=0;
		protected int _rowSkip=0;
		protected Data.ResultSet _results = new Data.ResultSet();
		
		public SAPTableReader(Common.Data.SAPDestination dest):base(dest)
		{
		}
		
		/// <summary>
		/// Delimiter within column data
		/// (Usually "|", "," or "\t")
		/// </summary>
		public string Delimiter
		{
			get {
				return _delim;
			}
			set {_delim = value;}
		}
		
		/// <summary>
		/// Row Count - how many rows to return.
		/// </summary>
		public int RowCount
		{
			get {
				return _rowCount;
			}
			set {_rowCount = value;}
		}
		
		/// <summary>
		/// Row Skip - how many rows to skip in results.
		/// </summary>
		public int RowSkip
		{
			get {
				return _rowSkip;
			}
			set {_rowSkip = value;}
		}
		
		/// <summary>
		/// Return a columns name in the results.
		/// </summary>
		public bool NoData
		{
			get {
				return (_noData==NO_DATA);
			}
			// Setting false stores an empty string, so NoData reads false for any value other than
			// "X".
			set {
				if (value){
					_noData = NO_DATA;
					return;
				}
				_noData = "";
			}
		}
		
		/// <summary>
		/// Add a Field to query list
		/// </summary>
		/// <param name="fieldName"></param>
		public abstract void AddQueryField(string fieldName);
		
		/// <summary>
		/// Query table to read from
		/// </summary>
		public string QueryTable
		{
			get {
				return _qTable;
			}
			set {
				_qTable = value;
			}
		}
		
		/// <summary>
		/// Add where clause
		/// </summary>
		/// <param name="clauseText"></param>
		public abstract void AddWhereClause(string clauseText);
		
		/// <summary>
		/// Clears the Query portions of this object..
		/// </summary>
		public abstract void Clear();
		
		/// <summary>
		/// Perform the select.
		/// </summary>
		public abstract string Read(out Data.ResultSet results);
		
		/// <summary>
		/// Get a Result Set of data records.
		/// </summary>
		public Data.ResultSet GetResultSet()
		{
			return _results;
		}
		
		/// <summary>
		/// Unlike the initial state, Reset leaves _noData empty, so NoData becomes false
		/// afterwards. Clear is then left to the subclass to clear its own query parts.
		/// </summary>
		public void Reset(){
			_qTable="";
			_delim="";
			_noData="";
			_rowCount=0;
			_rowSkip=0;	
			Clear();
		}
		
		/// <summary>
		/// Length and offset come as strings and are parsed with int.Parse, which throws a
		/// FormatException outside the try block on bad input. An offset at or beyond the row end
		/// yields an empty string; a negative offset is caught and logged, and also yields an empty
		/// string.
		/// </summary>
		protected string ParseTableRow(string fieldLength, string fieldoffset, string rowData) {
			int length = int.Parse(fieldLength);
			int offset = int.Parse(fieldoffset);
			string retValue="";
			try{
				if (offset < rowData.Length)
				{
					retValue = GetValue(rowData, length, offset, rowData, retValue);
				}
				
			}catch(System.ArgumentOutOfRangeException aoorEx){
				ErrorViewerWriter.Write(aoorEx);
			}
			return retValue;
		}
		
		protected static string GetValue(string rowData, int len, int offset, string row, string retValue) {
			// A field that runs past the row end is cut short rather than failing: for a row of
			// length 10, offset 6 and length 8 return the last 4 characters.
			if (offset + len > row.Length) {
				retValue = rowData.Substring(offset);
			} else {
				retValue = rowData.Substring(offset, len);
			}
			return retValue;
		}
	}
}
