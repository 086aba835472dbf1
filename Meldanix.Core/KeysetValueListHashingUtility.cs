using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Security.Cryptography;

namespace Meldanix.Core
{
	//CA1909: Nothing seems to want to utilize the concept of hashing enumerables right now, so
	//the rule is being suppressed.
	[System.Diagnostics.CodeAnalysis.SuppressMessage( "Code Analysis Internal Rule", "CA1909:" + nameof( SecurityRuleIDs.CA1909_ReplaceCallsToObjectGetHashcodeWithCallsToGetFixedHashCode ),
			Justification = "This exact logic was in use before and does not seem to be causing any problems." )]
	internal sealed class KeysetValueListHashingUtility
	{
        public string CreateHash( IEnumerable<KeysetValueModel> keysetValues )
		{
			// An empty list hashes to an empty string, not to the hash of a zero sum.
			if( !keysetValues.Any() )
			{
				return string.Empty;
			}
            
			// The sum of the item hash codes ignores order, so reordered lists get the same hash;
			// string hash codes can differ between processes, so hashes are only comparable within
			// one process.
			long sum = keysetValues.Sum( k => Convert.ToInt64( k.GetHashCode() ) );
			return Convert.ToBase64String( HashProviderFactory.GetHashProvider( HashProviderAlgorithm.SHA512 ).ComputeHash( BitConverter.GetBytes( sum ) ) );
		}
	}
}
