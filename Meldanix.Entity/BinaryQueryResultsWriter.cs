using System;
using Meldanix.Types;
using System.Collections.Generic;
using Meldanix.Types.Streaming;
using System.IO;
using Meldanix.Public;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
	/// <summary>
	/// Used to return query results in a binary form that is much smaller in size than elementlist
	/// </summary>
	public class BinaryQueryResultsWriter : ElementListQueryResultWriter, IBinaryParameterDataWriter
	{
		private long _nextStringIndex;
		private BinaryWriter _writer;
		/// <summary>
		/// Values of these types are always written inline and never go into the shared string
		/// table.
		/// </summary>
		private static EntityFieldType[] _verbatimFieldTypes = new EntityFieldType[] { EntityFieldType.YesNo, EntityFieldType.Double, EntityFieldType.Date, EntityFieldType.LongString };
		private Dictionary<string, long> _stringMap = new Dictionary<string, long>();
		private bool[] _isVerbatimFieldType;


		/// <summary>
		/// Initializes a new instance of the <see cref="BinaryQueryResultsWriter"/> class.
		/// </summary>
		/// <param name="results">The query results.</param>
		public BinaryQueryResultsWriter(Results results)
			:
			base(results, 0)
		{
		}

		#region IBinaryParameterDataWriter Members

		/// <summary>
		/// Gets the type of the binary reader, which is used to read the binary data.
		/// </summary>
		/// <value>The type of the binary data reader.</value>
		public string BinaryParameterDataReaderTypeName
		{
			get
			{
				return "Meldanix.Entity.Common.BinaryQueryResultsReader";
			}
		}

		/// <summary>
		/// Writes the value to a binary writer, which has an underlying memory stream
		/// </summary>
		/// <param name="writer">The writer.</param>
		public void WriteValue(BinaryWriter writer)
		{
			_writer = writer;
			// WriteValue writes one record per item and then '%' as the end marker. The stream has
			// to be read back with the reader named above.
			foreach (EntityItem item in _queryResults)
			{
				writeResultItem(item);
			}
			// The rows have been read, so the results kept open for them are released here.
			_queryResults.Dispose();
			write('%');
		}

		#endregion

		#region private methods


		private void writeStringToStream(string strValue)
		{
			// Strings are written as "length,text". BinaryWriter also length-prefixes each string
			// it writes.
			_writer.Write(strValue.Length.ToString());
			_writer.Write(',');
			_writer.Write(strValue);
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
			_writer.Write(value);
		}
		private void write(char value)
		{
			_writer.Write(value);
		}


		private void write(long value, bool addComma = false)
		{
			_writer.Write(value.ToString());
			if (addComma)
				_writer.Write(',');
		}

		private void writeResultItem(EntityItem result)
		{
			write('+');//0
			result = checkPerformAction(result);
			int iAttrib = 0;
			// The first item fixes the column layout for the whole stream. Later items have to
			// have the same keys in the same order.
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
					write('~'); //1
					writeStringToStream( sName);
					iAttrib++;
				}
				write('=');//2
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
					write('/');//3
				}
				else if ((length <= 4) || (length > 255) || _isVerbatimFieldType[iAttrib])
				{
					//4 short strings, booleans, double, LongString (if it IS allowed to be a string reference, it already goes thru that logic)
					write('*');//4
					writeStringToStream(obValue.ToString());//5
				}
				else
				{
					long index = 0;
					if (_stringMap.TryGetValue(sValue, out index))
					{
						write('@');//3
						write(index);//5
					}
					else
					{
						// '&' marks the first time a string appears, and the reader gives it the
						// next index. '@' then refers back to it by that index.
						write('&');//3
						index = _nextStringIndex++;
						_stringMap.Add(sValue, index);
						writeStringToStream( sValue);//5
					}
				}
				iAttrib++;
			}
			// ID
			write('#'); //6
			write(result.ID);//7
			//security ID
			write('!');//8
			// The item ID is also written as the security ID.
			write(result.ID);//9
			// Object Rights
			if (_rightsMap != null)
			{
				// If the ID is missing from the rights map, TryGetValue sets rights to 0, not -1.
				long rights = -1;
				_rightsMap.TryGetValue(result.ID, out rights);
				write('$');//10
				write(rights);//11
			}
			write('-');//12
		}
		#endregion
	}
}
