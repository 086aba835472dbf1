/*
 * Helpers for a configuration service. Most are small lookups, such as reading a file's bytes,
 * classifying deployment state and gathering user groups or API interface names. The larger part,
 * GetAssemblyDescription with SmartConcat, joins labelled text sections and shares a maximum
 * length among them so the joined result fits the limit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Meldanix.Unity.Common;

namespace Meldanix.Core.Unity.Services
{
	internal class ConfigurationServiceUtility
	{
		/// <summary>
		/// Any exception from the read gives null rather than propagating, so callers must check
		/// for null.
		/// </summary>
		internal static byte[] TryReadPath(string path)
		{
			try
			{
				return File.ReadAllBytes(path);
			}
			catch
			{
				return null;
			}
		}

		internal static ProjectVersionStatus GetProjectVersionStatus(
			long currentProjectVersion,
			long version,
			long assemblyID)
		{
			// An assemblyID of zero or below means nothing is deployed, whatever the two version
			// numbers are.
			if (assemblyID > 0)
			{
				if (currentProjectVersion == version)
				{
					return ProjectVersionStatus.LatestVersionDeployed;
				}

				return ProjectVersionStatus.DifferentVersionDeployed;
			}

			return ProjectVersionStatus.NotDeployed;
		}

		internal static UserGroupList GetUserGroups(Session session)
		{
			if (session.User.UserGroupAdministrator)
			{
				return UserGroup.GetUserGroups(session);
			}

			return session.User.GetUserGroups();
		}

		internal static long GetAggregateLength(List<byte[]> fragmentList)
		{
			long aggregateLength = 0;

			foreach (byte[] fragmentBytes in fragmentList)
			{
				// The checked addition throws OverflowException instead of wrapping if the total
				// passes long.MaxValue.
				aggregateLength = checked(aggregateLength + fragmentBytes.Length);
			}

			return aggregateLength;
		}

		internal static string GetAssemblyDescription(
			Session session,
			string description,
			string versionComments)
		{
			var assemblyInfo = new AssemblyInfoDataAccess(session);

			// With blank version comments the description is returned as is, with no heading and
			// no length cap.
			if (string.IsNullOrWhiteSpace(versionComments))
			{
				return description;
			}

			return SmartConcat(
				assemblyInfo.GetMaxAllowedAssemblyDescriptionLength(),
				Environment.NewLine + Environment.NewLine,
				"Project Description:" + Environment.NewLine + description,
				"Version Comments:" + Environment.NewLine + versionComments);
		}

		internal static ISet<string> GetInterfacesImplementedByProject(Project project)
		{
			ISet<string> interfaces = new SortedSet<string>();

			// Non-API or deleted projects yield an empty set; the SortedSet also collapses
			// duplicate interface names.
			if (project.Type != ProjectType.Api
				|| project.IsDeleted)
			{
				return interfaces;
			}

			ProjectVersion targetVersion;

			// A current version number above zero selects that version, otherwise the latest one
			// is used.
			if (project.CurrentVersionNumber > 0)
			{
				targetVersion = project.GetCurrentVersion();
			}
			else
			{
				targetVersion = project.GetLatestVersion();
			}

			if (targetVersion != null)
			{
				Handler handler = targetVersion.GetHandler();

				if (handler != null)
				{
					foreach (HandlerCategory category in handler.HandlerCategories)
					{
						interfaces.Add(category.InterfaceName);
					}
				}
			}

			return interfaces;
		}

		internal static string SmartConcat(long maxLength, string delimiter, params string[] args)
		{
			int partCount = args.Length;
			// Example: maxLength 20, delimiter "--", parts of length 5 and 30 give (20 - 2) / 2 =
			// 9, so the capped lengths are 5 and 9, and the total with the delimiter is 16.
			double baseMaxPartLength = (double)(maxLength - (partCount - 1) * delimiter.Length) / partCount;
			long totalPotentialLength = 0;
			var partLengths = new Dictionary<long, string>();
			var argLengths = new long[partCount];

			for (int i = 0; i < partCount; i++)
			{
				string arg = args[i];
				partLengths.Add(i, arg);

				long partMaxLength = (long)Math.Min(arg.Length, baseMaxPartLength);
				argLengths[i] = partMaxLength;

				totalPotentialLength += partMaxLength;
			}

			totalPotentialLength += (partCount - 1) * delimiter.Length;

			var maxPartLengths = new long[partCount];

			 // Must use a sortable structure
			var lengths = new List<KeyValuePair<long, string>>(partLengths);
			// Sorting by ascending length hands out shares to shorter parts first; in the example
			// part 0 gets 5 / 16 * 20 = 6, then part 1 gets 9 / 11 * 15 = 12.
			lengths.Sort(new KeyValueLengthComparer());

			long remainingLength = maxLength;

			foreach (KeyValuePair<long, string> partLength in lengths)
			{
				long arg = partLength.Key;

				 // Get percentage of maxLength - allocate space
				long portion = (long)((double)argLengths[arg] / totalPotentialLength * remainingLength);
				maxPartLengths[arg] = portion;

				totalPotentialLength -= argLengths[arg];
				remainingLength -= argLengths[arg];
			}

			var concatArgs = new string[partCount];

			for (long i = 0; i < partCount; i++)
			{
				string arg = args[i];
				int maxLengthInt = ((int)Math.Min(maxPartLengths[i], arg.Length));

				if (arg.Length > maxLengthInt)
				{
					// An over-long part keeps one character fewer than its share and ends in an
					// ellipsis, so the example's 30-character part becomes 11 characters plus the
					// ellipsis.
					concatArgs[i] = arg.Substring(0, maxLengthInt - (int)"…".Length) + "…";
				}
				else
				{
					concatArgs[i] = arg.Substring(0, maxLengthInt);
				}
			}

			string concatString = concatNonEmpty(delimiter, concatArgs);

			// Truncation in floating point can still exceed the limit, so the joined text is cut
			// once more here.
			if (concatString.Length > maxLength)
			{
				concatString =
					concatString.Substring(0, (int)maxLength - (int)"…".Length)
					+ "…";
			}

			return concatString;
		}

		private static string concatNonEmpty(string separator, string[] args)
		{
			List<string> elements = new List<string>();
			foreach (string x in args)
			{
				// Empty parts are skipped so the join never places two delimiters side by side.
				if (!string.IsNullOrEmpty(x))
				{
					elements.Add(x);
				}
			}
			return string.Join(separator, elements.ToArray());
		}

		private class KeyValueLengthComparer : IComparer<KeyValuePair<long, string>>
		{
			public int Compare(
				KeyValuePair<long, string> x,
				KeyValuePair<long, string> y)
			{
				return x.Value.Length.CompareTo(y.Value.Length);
			}
		}
	}
}
