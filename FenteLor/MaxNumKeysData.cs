using System;
using System.Collections.Generic;
using System.Linq;

namespace FenteLor
{
	/// <summary>
	/// The maxnumkeys rows that database creation and upgrade write: one counter row per
	/// <see cref="LegacyKeys"/> member (keykeytype is the member's number, keytypename its name).
	/// Numbers handed out by <see cref="TryGetNextMaxNumKey"/> raise the cached counter, so the row
	/// that <see cref="GetMaxNumKeys"/> returns afterwards already covers them.
	/// </summary>
	public sealed class MaxNumKeysData
	{
		/// <summary>
		/// The one cache that creation and the post-migration steps share.
		/// </summary>
		public static MaxNumKeysData Instance { get; } = new MaxNumKeysData();

		private readonly object _sync = new object();
		private readonly Dictionary<LegacyKeys, maxnumkeys> _maxNumKeys;

		private MaxNumKeysData()
		{
			_maxNumKeys = Enum.GetValues(typeof(LegacyKeys)).Cast<LegacyKeys>().Distinct()
				.ToDictionary(key => key, key => new maxnumkeys { keykeytype = (long)key, keytypename = key.ToString(), maxnum = 0 });
		}

		/// <summary>
		/// The maxnumkeys row of <paramref name="key"/>, holding the highest number issued so far.
		/// </summary>
		/// <exception cref="KeyNotFoundException"><paramref name="key"/> names no counter.</exception>
		public maxnumkeys GetMaxNumKeys(LegacyKeys key)
		{
			lock (_sync)
			{
				if (!_maxNumKeys.TryGetValue(key, out maxnumkeys row))
				{
					throw new KeyNotFoundException($"No max numkeys counter exists for key {(int)key}.");
				}
				return row;
			}
		}

		/// <summary>
		/// Raises the counter of <paramref name="key"/> by one and gives the raised value.
		/// </summary>
		/// <returns>false, with <paramref name="nextKey"/> 0, when <paramref name="key"/> names no counter.</returns>
		public bool TryGetNextMaxNumKey(LegacyKeys key, out long nextKey)
		{
			lock (_sync)
			{
				if (!_maxNumKeys.TryGetValue(key, out maxnumkeys row))
				{
					nextKey = 0;
					return false;
				}
				row.maxnum = row.maxnum + 1;
				nextKey = row.maxnum;
				return true;
			}
		}
	}
}
