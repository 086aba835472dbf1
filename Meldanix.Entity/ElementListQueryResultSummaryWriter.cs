using Meldanix.Types;
using System.Collections.Generic;
using Meldanix.Public;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
	/// <summary>
	/// Provides answers for queries that are calculating sums and averages
	/// </summary>
	public class ElementListQueryResultSummaryWriter : QueryResultWriter
	{
		#region member vars

		private Results _queryResults;
		private string _summarizeByDataAddress;

		private Element _result;
		private EntityType _baseType;
		private Dictionary<string, EntityFieldType> _typeMap = new Dictionary<string, EntityFieldType>();
		private Dictionary<string, Dictionary<long, string>> _dataSetLookupMap = new Dictionary<string, Dictionary<long, string>>();
		private Dictionary<string, string> _addressToDSMap = new Dictionary<string, string>();



		#endregion

		#region constructors

		/// <summary>Initializes a new instance of the <see cref="ElementListQueryResultSummaryWriter"/> class.</summary>
		/// <param name="queryResults">The query results.</param>
		/// <param name="summarizeByDataAddress">The data address the results are summarized by.</param>
		public ElementListQueryResultSummaryWriter(Results queryResults, string summarizeByDataAddress)
		{
			_queryResults = queryResults;
			_summarizeByDataAddress = summarizeByDataAddress;
			_result = new Element("result");
			_result.SetProperty("Class", new Element("Class"));
			_result.SetProperty("DisplayColumns", new ElementList("DisplayColumn"));
			_result.SetProperty("Results", new ElementList("Result"));
			// Though added as a property inside summarize by, don't set EntityResults = false. 
			// The ElementListQueryResultSummaryWriter is replacing the default summary writer.
			_result.SetProperty("EntityResults", true);
		}

		#endregion

		#region properties


		private ElementList DisplayColumns
		{
			get { return _result.GetProperty("DisplayColumns") as ElementList; }
		}

		/// <summary>
		/// Gets the result.
		/// </summary>
		/// <value>The result.</value>
		public Element Result
		{
			get { return _result; }
		}

		internal ElementList Results
		{
			get { return _result.GetProperty("Results") as ElementList; }
		}

		#endregion

		#region public and override methods

		/// <summary>Writes the display column.</summary>
		/// <param name="column">The column.</param>
		public override void WriteDisplayColumn(Column column)
		{
		}

		//basic information on the entity type to return
		internal override void WriteQueryClassInformation(EntityType type)
		{
			_baseType = type;
		}

		/// <summary>Writes the result item.</summary>
		/// <param name="result">The result.</param>
		public override void WriteResultItem(EntityItem result)
		{
			Element resultElement = new Element("Result");
			// The property key is the summarize-by data address, so each row carries its group
			// value under that name.
			resultElement.SetProperty(_summarizeByDataAddress, result.GetValue(0));
			resultElement.SetProperty("count", result.GetValue(1));
			Results.Add(resultElement);
		}

		#endregion
	}
}
