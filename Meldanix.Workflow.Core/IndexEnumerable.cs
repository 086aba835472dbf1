using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Workflow.Attributes;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core
{
	/// <summary>
	/// Yields length indexes starting at startIndex and wrapping past length-1 back to zero; for
	/// start 3 and length 5 it gives 3, 4, 0, 1, 2.
	/// </summary>
	internal class IndexEnumerable : System.Collections.Generic.IEnumerable<long>
	{
		private long _startIndex;
		private long _length;

		/// <summary>
		/// Create an enumerable collection of indexes that has a Length item count and starts at startIndex, which loops
		/// to zero if Length is reached before all elements visited.
		/// </summary>
		/// <param name="startIndex">Index to start the enumeration.</param>
		/// <param name="length">Number of items to enumerate.</param>
		/// <exception cref="ArgumentOutOfRangeException"></exception>
		public IndexEnumerable(long startIndex, long length)
		{
			Guard.VerifyArgumentGreaterThanEqualZero(startIndex, "startIndex");
			Guard.VerifyArgumentGreaterThanEqualZero(length, "length");

			// A start equal to length would have no valid first index, so this also rejects length
			// zero, since startIndex is at least zero.
			if (startIndex >= length)
			{
				throw new ArgumentOutOfRangeException(string.Format("{0} must be less than length", startIndex));
			}

			_startIndex = startIndex;
			_length = length;
		}

		/// <inheritdoc />
		public IEnumerator<long> GetEnumerator()
		{
			return new IndexEnumerator(_startIndex, _length);
		}

		/// <inheritdoc />
		IEnumerator IEnumerable.GetEnumerator()
		{
			return new IndexEnumerator(_startIndex, _length);
		}

		/// <summary>
		/// Enumerator class implementation for getting the next set of indexes.
		/// </summary>
		private class IndexEnumerator : IEnumerator<long>
		{
			private long _startIndex;
			private long _length;
			private long _current;
			/// <summary>Constructor</summary>
			[ExcludeFromUnitTestCodeCoverage("Unable to validate these exception cases as they are validated by IndexEnumerator")]
			public IndexEnumerator(long startIndex, long length)
			{
				Guard.VerifyArgumentGreaterThanEqualZero(startIndex, "startIndex");
				Guard.VerifyArgumentGreaterThanEqualZero(length, "length");

				if (startIndex >= length)
				{
					throw new ArgumentOutOfRangeException(string.Format("{0} must be less than length", startIndex));
				}

				_startIndex = startIndex;
				_length = length;
				// -1 marks "before the first MoveNext", which GetCurrent uses to refuse reads
				// until the enumerator has moved.
				_current = -1;
			}

			/// <inheritdoc />
			public long Current => GetCurrent();

			/// <inheritdoc />
			object IEnumerator.Current => GetCurrent();

			/// <summary>
			/// Given the current state of the enumerator ocations, return the current index.
			/// </summary>
			/// <returns>Current index to return.</returns>
			/// <exception cref="IndexOutOfRangeException"></exception>
			private long GetCurrent()
			{
				// Only throw this exception when attempting to access the value and the enumerator has not been moved yet.
				if (_current == -1)
				{
					throw new IndexOutOfRangeException();
				}

				// _current stays below _length, so one subtraction of _length is always enough to
				// wrap; for start 3, length 5 and step 2 this gives 3+2-5 = 0.
				if ((_startIndex + _current - _length) < 0)
				{
					return _startIndex + _current;
				}
				else
				{
					return _startIndex + _current - _length;
				}

			}

			/// <inheritdoc />
			public bool MoveNext()
			{
				// Stops after exactly _length steps, so each index is visited once and the start
				// is never repeated.
				if ((_current + 1) >= _length)
				{
					return false;
				}
				else
				{
					++_current;
					return true;
				}
			}

			/// <inheritdoc />
			public void Dispose()
			{
			}

			/// <inheritdoc />
			public void Reset()
			{
				// Reset is not supported, so a fresh pass must call GetEnumerator again, which
				// builds a new enumerator.
				throw new NotSupportedException();
			}
		}
	}
}
