namespace Meldanix.Entity
{
	/// <summary>
	/// This class is an optimization over Entity text. Instead of querying the database
    /// for a unique ID per Entity Row, a sequential unique ID will be returned until the
	/// bank of keys is exhausted.
	/// </summary>
	public class GeneratedKeyBank
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GeneratedKeyBank"/> class.
		/// </summary>
		/// <param name="dataSourceName">Name of the data source.</param>
		/// <param name="keyID">Key table identifier.</param>
		/// <param name="blockSize">Block size of IDs to request at a time.</param>
		public GeneratedKeyBank(string dataSourceName, long keyID, long blockSize)
		{
			this.KeyID = keyID;
			this.DataSourceName = dataSourceName;
			this.BlockSize = blockSize;
		}

		/// <summary>
		/// Gets the name of the Entity-specific data source.
		/// </summary>
		/// <value>The name of the data source.</value>
		public string DataSourceName
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the key identifier which determines where to store the next sequential key.
		/// </summary>
		/// <value>The key ID.</value>
		public long KeyID
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the number of sequential key values to pre-dial.
		/// </summary>
		/// <value>The block size.</value>
		public long BlockSize
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the next key from the Generated Key Bank, dialing more keys if needed.
		/// </summary>
		/// <returns></returns>
		internal long GetNextKey()
		{
			long result = 0;

			// The lock makes the block refill and the handing out of a key one step, so two
			// threads never get the same key.
			lock (this._keySynch)
			{
				// A new instance starts with a count of zero, so the first call always reserves a
				// block.
				if (this._nextKeyCount <= 0)
				{
					//get more
					var entityDataAccess = new EntityDataAccess(this.DataSourceName);
					// GenerateKeys returns the first id of a reserved block; with a result of 5000
					// and a BlockSize of 100, the calls return 5000 through 5099 before the next
					// reservation.
					this._nextKey = entityDataAccess.GenerateKeys(this.KeyID, BlockSize);
					// The count comes from the current BlockSize, so changing BlockSize only
					// affects later blocks.
					this._nextKeyCount = this.BlockSize;
				}

				result = this._nextKey++;
				this._nextKeyCount--;
			}

			return result;
		}

	    #region fields

	    /// <summary>
		/// Lock to keep multiple threads from sharing the same EntityGeneratedKeyBank.
		/// </summary>
		private object _keySynch = new object();

		/// <summary>
		/// Next number in the key sequence.
		/// </summary>
		private long _nextKey = 0;

		/// <summary>
		/// Current number of keys in the sequence.
		/// </summary>
		private long _nextKeyCount = 0;
		#endregion

	}
}
