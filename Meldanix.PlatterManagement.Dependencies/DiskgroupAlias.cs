/*
 * Maps original paths to alias paths and finds an alias by its original path.
 */
using System.Collections.Generic;

namespace Meldanix.PlatterManagement.Dependencies
{
	public class DiskgroupAlias
	{
		public DiskgroupAlias(string initialPath, string aliasPath, DiskGroupAliasType aliasType)
		{
			InitialPath = initialPath;
			AliasPath = aliasPath;
		}

		public string InitialPath { get; }
		public string AliasPath { get; }
	}

	public class DiskgroupAliasList : List<DiskgroupAlias>
	{
		/// <summary>
		/// Returns the first alias, in list order, whose InitialPath matches filePath by
		/// StringUtils.EqualsCurrentCulture; returns null if none does.
		/// </summary>
		public DiskgroupAlias Find(string filePath)
		{
			foreach (var alias in this)
			{
				if (StringUtils.EqualsCurrentCulture(alias.InitialPath, filePath))
				{
					return alias;
				}
			}

			return null;
		}
	}
}
