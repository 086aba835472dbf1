using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Scanning
{
	/// <summary>
	/// Some scanning drivers append an extra suffix " #x" where x is supposedly the port.
	/// This class will compare scanners names ignore this extra suffix.
	/// </summary>
	public sealed class ScannersWithDifferentPortComparer : IEqualityComparer<ScannerDetails>
	{
		[SuppressMessage("ReSharper", "CompareOfFloatsByEqualityOperator")]
		public bool Equals(ScannerDetails x, ScannerDetails y)
		{
			if (x == y)
			{
				return true;
			}

			// Exactly one side is null; both null was already handled by == above.
			if ((x == null) ^ (y == null))
			{
				return false;
			}

			var modifiedX = Transform(x);
			var modifiedY = Transform(y);

			return modifiedX == modifiedY;
		}

		public int GetHashCode(ScannerDetails obj)
		{
			if (obj == null)
			{
				return 0;
			}

			return Transform(obj).GetHashCode();
		}

		/// <summary>
		/// Builds a copy with the suffix removed so ScannerDetails equality can be reused on the
		/// trimmed name.
		/// </summary>
		private static ScannerDetails Transform(ScannerDetails original)
		{
			return original == null ? null : new ScannerDetails(CutOffFujitsuExtra(original.Name), original.Protocol, original.Description);
		}

		/// <summary>
		/// "Scanner #2" becomes "Scanner"; only a single trailing digit counts, so "Scanner #12" is
		/// unchanged.
		/// </summary>
		private static string CutOffFujitsuExtra(string name)
		{
			// " #x".Length == 3
			if (name?.Length >= 4 && name[name.Length - 3] == ' ' && name[name.Length - 2] == '#' && char.IsDigit(name[name.Length - 1]))
			{
				return name.Substring(0, name.Length - 3);
			}

			return name;
		}
	}
}
