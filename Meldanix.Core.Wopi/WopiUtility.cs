using System;
using System.Collections.Generic;

namespace Meldanix.Core.Wopi
{
	/// <summary>
	/// Which file extensions Office Online can write back. Extensions are compared without a
	/// leading dot and ignoring case.
	/// </summary>
	public static class WopiUtility
	{
		/// <summary>
		/// Binary Office formats, which Office Online edits only by converting them to Office Open
		/// XML.
		/// </summary>
		private static readonly HashSet<string> ConvertedFileTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"doc", "dot", "xls", "xlt", "ppt", "pot", "pps", "rtf", "odt", "ods", "odp"
		};

		/// <summary>
		/// Office Open XML formats, which Office Online saves back in their own format.
		/// </summary>
		private static readonly HashSet<string> AllowedFileTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"docx", "docm", "xlsx", "xlsm", "xlsb", "pptx", "pptm", "ppsx", "ppsm", WopiExtensions.WopiTest
		};

		public static bool DocumentNeedsConversion(string extension)
		{
			return ConvertedFileTypes.Contains(Normalize(extension));
		}

		public static bool InAllowedFileTypes(string extension)
		{
			return AllowedFileTypes.Contains(Normalize(extension));
		}

		private static string Normalize(string extension)
		{
			return (extension ?? string.Empty).Trim().TrimStart('.');
		}
	}
}
