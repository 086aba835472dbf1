using Schema = FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;

namespace Meldanix.SAPIntegration.Common.Data
{
	/// <summary>
	/// Class BICTransactionHistoryCollection
	/// </summary>
	public class BICTransactionHistoryCollection
	{
		private Dictionary<Int64, BICTransactionHistory> _bicHistoryDictionary = new Dictionary<Int64, BICTransactionHistory>();

		/// <summary>
		/// Determines whether the specified log item contains the specified key.
		/// </summary>
		/// <param name="logItem">The log item.</param>
		/// <returns><c>true</c> if the specified key contains key; otherwise, <c>false</c>.</returns>
		public bool Contains(Schema.sapbiclog logItem)
		{
			// Log rows are grouped by transaction number, so two rows with the same number count
			// as one entry.
			return _bicHistoryDictionary.ContainsKey(logItem.saptransactionnum);
		}

		/// <summary>
		/// Adds the specified log item.
		/// </summary>
		/// <param name="logItem">The log item.</param>
		/// <param name="historyItem">The history item.</param>
		public void Add(Schema.sapbiclog logItem, BICTransactionHistory historyItem)
		{
			// Adding a transaction number that is already present throws ArgumentException; call
			// Contains first to avoid that.
			_bicHistoryDictionary.Add(logItem.saptransactionnum, historyItem);
		}

		/// <summary>
		/// Gets <see cref="BICTransactionHistory" /> at the specified key.
		/// </summary>
		/// <value>The "BICTransactionHistory".</value>
		/// <param name="key">The key.</param>
		/// <returns>BICTransactionHistory.</returns>
		public BICTransactionHistory this[Int64 key]
		{
			get
			{
				// A missing key throws KeyNotFoundException rather than returning null.
				return _bicHistoryDictionary[key];
			}
		}

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		/// <returns>Dictionary&lt;System.Int64, BICTransactionHistory&gt;.Enumerator.</returns>
		public Dictionary<long, BICTransactionHistory>.Enumerator GetEnumerator()
		{
			// Exposing the dictionary's enumerator lets foreach work over key/value pairs;
			// changing the collection during enumeration throws.
			return this._bicHistoryDictionary.GetEnumerator();
		}

		/// <summary>
		/// Gets the counts of records inside of collections
		/// </summary>
		/// <value>The count.</value>
		public int Count
		{
			get
			{
				return _bicHistoryDictionary.Count;
			}
		}

	}
}
