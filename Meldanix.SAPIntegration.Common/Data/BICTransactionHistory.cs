using Schema = FenteLor;
using Microsoft.Extensions.Logging;
using System.Collections.Specialized;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BICTransactionHistory
	/// </summary>
	public class BICTransactionHistory
	{
		private readonly BicLogInfo BicLogInfoObject;
		private readonly NameValueCollection _keywordPairs = new NameValueCollection();

		/// <summary>
		/// Initializes a new instance of the <see cref="BICTransactionHistory"/> class.
		/// </summary>
		public BICTransactionHistory()
		{
			BicLogInfoObject = new BicLogInfo();

			// -1 marks a history that has no transaction number yet.
			BicLogInfoObject.DataObject.saptransactionnum = -1;

			// The GUIDs start empty rather than null.
			BicLogInfoObject.DataObject.sapguid = "";
			BicLogInfoObject.DataObject.onbaseguid = "";
			BicLogInfoObject.DataObject.bicqueuenum = 0;
		}

		internal BICTransactionHistory(Schema.sapbiclog data)
		{
			BicLogInfoObject = new BicLogInfo(data);
		}

		/// <summary>
		/// Adds the keyword.
		/// </summary>
		/// <param name="keywordName">Name of the keyword.</param>
		/// <param name="keywordValue">The keyword value.</param>
		internal void AddKeyword(string keywordName, string keywordValue)
		{
			// NameValueCollection keeps a repeated name as a single key and returns its values
			// joined by commas, e.g. "A","1" then "A","2" reads back as "1,2".
			_keywordPairs.Add(keywordName, keywordValue);
		}

		/// <summary>
		/// Gets the keyword pairs.
		/// </summary>
		/// <value>The keyword pairs.</value>
		public NameValueCollection KeywordPairs => _keywordPairs;

		internal Schema.sapbiclog DataObject
		{
			// This replaces the row inside the wrapper; there is no getter, so the row is read
			// through bicLogObject.
			set => BicLogInfoObject.DataObject = value;
		}
		/// <summary>
		/// Gets the bic log object.
		/// </summary>
		/// <value>The bic log object.</value>
		public BicLogInfo bicLogObject => BicLogInfoObject;
	}
}
