using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Class represents an IEnumerable of longs that contains a range of values enumerated by 1
    /// </summary>
    public class LongRange : IEnumerable<long>
    {
        /// <summary>
        /// Long value of the first element in the range
        /// </summary>
        public long Start => _start;
        /// <summary>
        /// Long value of the last element in the range
        /// </summary>
        public long End => _end;

        private readonly long _start;
        private readonly long _end;

        /// <summary>
        /// LongRange constructor
        /// </summary>
        /// <param name="start">Start number of the range (inclusive)</param>
        /// <param name="end">End number of the range (inclusive)</param>
        public LongRange(long start, long end)
        {
            _start = start;
            _end = end;
        }

        /// <summary>
        /// Checks if the passed in value falls within the start and end of this range
        /// </summary>
        /// <param name="value">The value to check</param>
        /// <returns>True if the value falls in the range (inclusive), false otherwise</returns>
        public bool IsValueInRange(long value)
        {
            return value >= _start && value <= _end;
        }

        /// <summary>
        /// Returns an enumerator that enumerates the range from 0 to long.MaxValue
        /// </summary>
        /// <returns>Enumerator over the range</returns>
        public static IEnumerator<long> GetIntRange()
        {
            // In practice this is unbounded, so callers must stop enumerating on their own.
            LongRange phpRange = new LongRange(0, long.MaxValue);
            return phpRange.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that enumerates the specified range
        /// </summary>
        /// <param name="startInclusive">Start of range</param>
        /// <param name="endInclusive">End of range</param>
        /// <returns>Enumerator over the range</returns>
        public static IEnumerator<long> GetIntRange(long startInclusive, long endInclusive)
        {
            // An equal start and end is rejected here, even though the constructor accepts a range
            // of one element.
            if(endInclusive <= startInclusive)
            {
                throw new System.ArgumentException("startInclusive must be < endInclusive");
            }

            LongRange range = new LongRange(startInclusive,endInclusive);
            return range.GetEnumerator();
        }

        /// <summary>
        /// Gets an IEnumerator for this instance
        /// </summary>
        /// <returns></returns>
        public IEnumerator<long> GetEnumerator()
        {

            // If _end is long.MaxValue, i++ wraps round to long.MinValue and the condition stays
            // true, so enumeration never ends on its own. In unchecked code it keeps going from
            // the negative values instead of stopping.
            for (long i = this._start; i <= this._end; i++)
            { 
                yield return i;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
