using System;
using Meldanix.Common.Core.ChangeControl;
using RepositoryCommandType = Meldanix.Common.Core.Configuration.Repository.RepositoryCommandType;

namespace Meldanix.Core.Configuration.Repository
{
	/// <summary>
	/// The change that a repository command makes to its item, as change tracking records it.
	/// </summary>
	internal static class RepositoryCommandTypeExtensions
	{
		/// <summary>
		/// A command named Add..., Create... or New... makes a new item; Delete... or Remove...
		/// deletes one; any other command modifies its item.
		/// </summary>
		public static ChangeType GetChangeType(this RepositoryCommandType commandType)
		{
			string name = commandType.ToString();
			if (name.StartsWith("Add", StringComparison.Ordinal) || name.StartsWith("Create", StringComparison.Ordinal) || name.StartsWith("New", StringComparison.Ordinal))
				return ChangeType.New;
			if (name.StartsWith("Delete", StringComparison.Ordinal) || name.StartsWith("Remove", StringComparison.Ordinal))
				return ChangeType.Deleted;
			return ChangeType.Modified;
		}
	}
}
