using System;

namespace Meldanix.PlatterManagement
{
	/// <summary>
	/// Produces the bracketed log labels used by the ID types' ToLogString, e.g. "[DG:5, LP:2,
	/// PP:1]".
	/// </summary>
	public static class PMLogging
	{
		public static string FormatVolume(long diskGroupNum, long logicalPlatterNum)
		{
			return $"[DG:{diskGroupNum}, LP:{logicalPlatterNum}]";
		}

		public static string FormatCopy(long diskGroupNum, long physicalPlatterNum)
		{
			return $"[DG:{diskGroupNum}, PP:{physicalPlatterNum}]";
		}

		public static string FormatPlatter(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum)
		{
			return $"[DG:{diskGroupNum}, LP:{logicalPlatterNum}, PP:{physicalPlatterNum}]";
		}

		public static string FormatFile(long diskGroupNum, long logicalPlatterNum, string filePath)
		{
			return $"[DG:{diskGroupNum}, LP:{logicalPlatterNum}] {filePath}";
		}

		public static string FormatPhysicalFile(long diskGroupNum, long logicalPlatterNum, long physicalPlatterNum, string filePath)
		{
			return $"[DG:{diskGroupNum}, LP:{logicalPlatterNum}, PP:{physicalPlatterNum}] {filePath}";
		}

		/// <summary>
		/// Obfuscates the path by replacing the server and share in a UNC path.
		/// </summary>
		/// <param name="path">Path to edit</param>
		/// <returns>The edited ("UNCSHARE" is replacing the server name and share), or original (if not editable) path.</returns>
		public static string ObfuscatePath(string path)
		{
			// It should be in the form \\server\share\idx...file name extension (such as .txt)\item(digits)\file000x. 
			// Remove the server and share names to protect customer data.
			// Change to \\UNCSHARE\idx...file name extension (such as .txt)\item(digits)\file000x.
			// Shortest real one is: \\A\B\idx.txt\item7\file0001
			// Shortest fake one is (accounds for .oo4 extension too): \\A\B\idxtesting\abc.oo4
			// We prevent exceptions by checking string length before and after the removal operation.
			// "UNCSHARE" is used instead of "SHARE" due to a UI bug in the ConfigReports, it has an inner exception string containing "SHARE"
			//    but it uses String.Replace() which can't distinguish between \\SHARE\ and ErrorText, resulting in corrupted text (still obfuscates though).
			if (path.Length > 5 && '\\' == path[0] && '\\' == path[1])
			{
				// Index just past the backslash that ends the server name; a missing backslash
				// gives -1 + 1 = 0 and fails the next check.
				int serverEnd = path.IndexOf('\\', 2) + 1;

				if (serverEnd > 4)
				{
					// The share ends at the next backslash or, if there is none, at the end of the
					// string.
					int shareEnd = path.IndexOf('\\', serverEnd);

					if (shareEnd < 0)
					{
						shareEnd = path.Length;
					}

					// Only shares whose name ends in '$' are replaced; other UNC paths are
					// returned unchanged. Example: \\srv\data$\x becomes \\UNCSHARE\x.
					if ('$' == path[shareEnd - 1])
					{
						path = path.Remove(2, shareEnd - 2);
						path = path.Insert(2, "UNCSHARE");
					}
				}
			}

			return path;
		}
	}
}
