using System.Collections.Generic;


namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	///	Used to get the aggregate Date for graphs
	/// </summary>
	public class AggregateNameValueMap : Dictionary<string, decimal>
	{
        public AggregateNameValueMap(AttributeType dataType = AttributeType.Unknown)
        {
            DataType = dataType;
        }

        /// <summary>
        /// The parameterless subclass constructor leaves this as Undefined.
        /// </summary>
        public AttributeType DataType { get; internal set; } = AttributeType.Unknown;

        public bool IsStackedMap { get; protected set; } = false;

        /// <summary>
        /// Determines if key names should use integers instead of Floating Point values
        /// </summary>
        public bool ContainsOnlyWholeNumbers { get; set; } = true;

        /// <summary>
        /// Add the value to the current total for that name/key
        /// </summary>
        /// <param name="legendKey"></param>
        /// <param name="value"></param>
        public void AddDataPointToDataSet( string legendKey, decimal value )
        {
            // A missing key gives 0, so the first data point becomes the total.
            decimal oldValue = 0.0M;
            this.TryGetValue( legendKey, out oldValue );
            oldValue += value;
            this[legendKey] = oldValue;
        }
	}

    /// <summary>
    /// Map designed to create a stacked graph.  The dictionary key value is a compound between the primary and secondary key.
    /// </summary>
    public class AggregateStackedNameValueMap : AggregateNameValueMap {
        public AggregateStackedNameValueMap() :
            base() {
                PrimaryKeys = new Dictionary<string, long>();
                SecondaryKeys = new Dictionary<string, long>();
                IsStackedMap = true;
        }

        internal Dictionary<string, long> PrimaryKeys { get; private set; }
        internal Dictionary<string, long> SecondaryKeys { get; private set; }

        internal string MakeKey( string primaryKey, string secondaryKey ) {
            // Compound key with a backtick, so "A" and "B" give "A`B". A key part that itself
            // contains a backtick can collide with another pair.
            return primaryKey + '`' + secondaryKey;
        }

        /// <summary>
        /// Add the value to the current total for that name/key
        /// </summary>
        /// <param name="legendKey"></param>
        /// <param name="stackedKey"></param>
        /// <param name="value"></param>
        public void AddDataPointToDataSet( string legendKey, string stackedKey, decimal value )
        {
            decimal oldValue = 0.0M;
            var newKey = MakeKey( legendKey, stackedKey );
            this.TryGetValue( newKey, out oldValue );
            oldValue += value;
            this[newKey] = oldValue;
            // these will be in the order received which is probably chronological...or not.  Sort isn't here.
            PrimaryKeys[legendKey] = 0;
            SecondaryKeys[stackedKey] = 0;
        }
    }
}
