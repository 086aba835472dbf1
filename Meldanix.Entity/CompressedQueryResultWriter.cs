using System;
using Meldanix.Types;
using System.Collections.Generic;
using System.Text;
using Meldanix.Data;
using Meldanix.Public;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
	/// <summary>
	/// Used to return character-based compressed query results
	/// </summary>
	public class CompressedQueryResultWriter : ElementListQueryResultWriter, IDisposable
	{
		private bool disposed = false;
		private static EntityFieldType[] _verbatimFieldTypes = new EntityFieldType[] { EntityFieldType.YesNo, EntityFieldType.Double, EntityFieldType.Date, EntityFieldType.LongString };
		private long _nextStringIndex;
		private Dictionary<string, long> _stringMap = new Dictionary<string, long>();
		private bool[] _isVerbatimFieldType;
		private StringBuilder _sbResults = new StringBuilder(50000);
		private StringBuilder _sbStringArray = new StringBuilder(50000);

		/// <summary>
		/// Initializes a new instance of the <see cref="CompressedQueryResultWriter"/> class.
		/// </summary>
		/// <param name="queryResults">The query results.</param>
		/// <param name="options">The options.</param>
		public CompressedQueryResultWriter(Results queryResults, long options)
			:
			base(queryResults, options)
		{
			_result.SetProperty("Compressed", true);
		}

		#region IDisposable Members

		/// <summary>
		/// Dispose() calls Dispose(true)
		/// </summary>
		public void Dispose()
		{
			// Dispose of unmanaged resources.
			Dispose(true);
			// Suppress finalization.
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (!this.disposed)
			{
				// If disposing equals true, dispose all managed
				// and unmanaged resources.
				if (disposing)
				{
					// The output only exists after Dispose, so writing items after that has no
					// effect on the result.
					_result.SetProperty("ResultsString", _sbResults.ToString());
					_result.SetProperty("StringString", _sbStringArray.ToString());
				}
				// Note disposing has been done.
				disposed = true;
			}
		}
		#endregion

		#region private methods

		/// <summary>
		/// Each distinct value is added to the string table once. Its index is the order in which
		/// it was first seen.
		/// </summary>
		private long getStringIndex(string strValue)
		{
			long id = 0;
			if (!_stringMap.TryGetValue(strValue, out id))
			{
				id = _nextStringIndex++;
				_stringMap.Add(strValue, id);
				writeStringToStream(strValue);
			}
			return id;
		}

		private void writeStringToStream(string strValue)
		{
			_sbStringArray.Append(strValue.Length.ToString());
			_sbStringArray.Append(",");
			_sbStringArray.Append(strValue);
		}

		private bool isVerbatimFieldType(EntityFieldType type)
		{
			foreach (EntityFieldType verbatimType in _verbatimFieldTypes)
			{
				if (verbatimType == type)
					return true;
			}
			return false;
		}

		private void write(string value)
		{
			_sbResults.Append(value);
		}
		private void write(long value, bool addComma = false)
		{
			_sbResults.Append(value.ToString());
			if (addComma)
				_sbResults.Append(",");
		}


		/// <summary>
		/// Writes the result item.
		/// </summary>
		/// <param name="result">The result.</param>
		public override void WriteResultItem(EntityItem result)
		{
			write("+");//0
			result = checkPerformAction(result);
			int iAttrib = 0;

			// The first item fixes the column layout, so every later item needs the same keys in
			// the same order. Unlike the binary form, no '=' follows the headers.
			if (_columnInfoArray == null)
			{
				// Scan the first item in the list to see what types we're going to return,
				// then cache the column info array so we don't need to do all this next time.
				buildColumnInfoArray(result);
				_isVerbatimFieldType = new bool[result.Keys.Count];
				for (int ac = 0; ac < _isVerbatimFieldType.Length; ac++)
				{
					EntityFieldType type = _columnInfoArray[ac].fieldType;
					_isVerbatimFieldType[ac] = isVerbatimFieldType(type);
				}
				foreach (string sAddress in result.Keys)
				{
					ElementListQueryResultWriter.ColumnInfo info = _columnInfoArray[iAttrib];
					string sName = info.elementKey;
					if (info.isStaticColumn)
					{
						// make sure static column name is unique.
						sName = "static." + iAttrib.ToString();
					}
					write("~");  //1
					// Column headers are written as "~length,name".
					write((long)sName.Length, true);//length of column name
					write(sName);
					iAttrib++;
				}
			}
			iAttrib = 0;
			foreach (string sAddress in result.Keys)
			{
				// value
				object obValue = getColumnValue(result, sAddress, iAttrib);
				string sValue = obValue.ToString();
				long length = sValue.Length;
				if (length == 0)
				{
					write("/");
				}
				else if ((length <= 4) || (length > 255) || _isVerbatimFieldType[iAttrib])
				{
					write("*");
					write(length, true);
					write(obValue.ToString());
				}
				else
				{
					write("@");
					long index = getStringIndex(sValue);
					write(index, false);
				}
				iAttrib++;
			}
			// ID
			write("#");
			write(result.ID, false);

			//security ID
			write("!");
			// Security ID should be object ID if not specified.
			write(result.ID, false);

			// Object Rights
			long rights = -1;
			if (_rightsMap != null)
			{
				// When an item is missing from the rights map, its rights are written as 0.
				rights = 0;
				_rightsMap.TryGetValue(result.ID, out rights);
				write("$");
				write(rights, false);
			}
			write("-");
		}
		#endregion
	}
}
