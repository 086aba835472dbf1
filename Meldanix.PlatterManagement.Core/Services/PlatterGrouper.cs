/*
 * Collects platter (copy, volume) pairs into contiguous volume ranges for each copy number and
 * renders them as localized text, one line per copy in ascending copy order. Merging looks only at
 * a copy's last range, so ranges are tightest when volumes arrive in ascending order for each
 * copy.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Localization;

namespace Meldanix.PlatterManagement.Core.Services
{
	internal class PlatterGrouper
	{
		/// <summary>
		/// Maps each copy number to its ranges in the order they were created; every list holds at
		/// least one range.
		/// </summary>
		private IDictionary<long, List<NumberRange>> _copyNumToVolumeRangeMap;

		public PlatterGrouper()
		{
			_copyNumToVolumeRangeMap = 
				new Dictionary<long, List<NumberRange>>();
		}

		public void AddPlatter(long copyNum, long volumeNum)
		{
			if (!_copyNumToVolumeRangeMap.ContainsKey(copyNum))
			{
				_copyNumToVolumeRangeMap[copyNum] = new List<NumberRange>()
				{
					new NumberRange() { Start = volumeNum, End = volumeNum }
				};

				return;
			}

			// A repeated volume or the next volume extends the last range. For example, adding 3,
			// 4, 4, 5 and 8 gives 3-5 and 8, and adding 2 after that starts a separate range 2.
			if (_copyNumToVolumeRangeMap[copyNum].Last().End == volumeNum 
				|| _copyNumToVolumeRangeMap[copyNum].Last().End == volumeNum - 1)
			{
				// If we're the next volume in this range, just extend out the end
				// a bit
				_copyNumToVolumeRangeMap[copyNum].Last().End = volumeNum;
				return;
			}
			else
			{
				_copyNumToVolumeRangeMap[copyNum].Add(new NumberRange() {
					Start = volumeNum,
					End = volumeNum,
				});
			}
		}

		public override string ToString()
		{
			var copyNumToRangeStrings = _copyNumToVolumeRangeMap
				.OrderBy(item => item.Key)
				.Select(copyNumToVolumeRange => CreateCopyVolumeRangeString(copyNumToVolumeRange));

			return string.Join("\n", copyNumToRangeStrings);
		}

		private string CreateCopyVolumeRangeString(
			KeyValuePair<long, List<NumberRange>> copyNumToVolumeRange)
		{
			string ranges = string.Join(", ", copyNumToVolumeRange.Value.Select(
				range => range.ToString()));

			// The localized format receives the copy number and the comma-joined ranges, such as
			// "3-5, 8".
			return Strings.GetString(
				"STR_PM_COPY_NUM_VOLUME_RANGE",
				copyNumToVolumeRange.Key,
				ranges);
		}

		private class NumberRange
		{
			public long Start;
			public long End;

			/// <summary>
			/// A single-volume range prints as its number, such as 7; otherwise it prints as
			/// Start-End, such as 3-5.
			/// </summary>
			public override string ToString()
			{
				if (Start != End)
				{
					return $"{Start}-{End}";
				}
				return $"{Start}";
			}
		}
	}
}
