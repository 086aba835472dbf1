using Meldanix.Keywords;

namespace Meldanix.Expressions.Extensions.Core
{
	/// <summary>
	/// Class to represent a keyword type exposed to the expression language
	/// </summary>
	public class ExpressionKeywordType
	{
		/// <summary>
		/// This class only holds values and does not check them. A null name is kept as given.
		/// </summary>
		private readonly long _id;
		private readonly string _name;
		private readonly KeywordDataType _dataType;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="id">Keyword type ID</param>
		/// <param name="name">Keyword type name</param>
		/// <param name="dataType">Keyword type data type</param>
		public ExpressionKeywordType(long id, string name, KeywordDataType dataType)
		{
			_id = id;
			_name = name;
			_dataType = dataType;
		}

		/// <summary>
		/// Keyword type ID.
		/// </summary>
		public long ID
		{
			get { return _id; }
		}

		/// <summary>
		/// Keyword type name.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Keyword type DataType.
		/// </summary>
		public KeywordDataType DataType
		{
			get { return _dataType; }
		}
	}
}
