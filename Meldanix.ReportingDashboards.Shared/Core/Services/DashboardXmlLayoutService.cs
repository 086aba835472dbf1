namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
	using System;
	using Meldanix.ReportingDashboards.Shared.Services;
	using Meldanix.ReportingDashboards.Shared.XmlLayout.Dashboard;

	class DashboardXmlLayoutService : IDashboardXmlLayoutService
	{
		/// <summary>
		/// Checks that two dashboards are similar.
		/// Similar means:
		///		- Both are not null
		///		- currency culture match
		///		- Title match
		///		- Dataproviders match
		///			- Same amount
		///			- Same containers contents (name, uniqueid)
		///		- Containers match
		///			- Same amount
		///		- Layout match (if specified)
		///			- xml is the same
		/// </summary>
		/// <param name="first">dashboard to compare</param>
		/// <param name="second">dashboard to compare</param>
		/// <param name="includeLayoutTree">True to include layout tree in comparison, false to ignore</param>
		/// <returns>True if similar, false if not</returns>
		public bool AreSimilar(IDashboardXmlLayout first, IDashboardXmlLayout second, bool includeLayoutTree = false)
		{
			// Two nulls count as similar through this reference check; only one null falls through
			// to false.
			if (ReferenceEquals(first, second))
			{
				return true;
			}
			if (first == null || second == null)
			{
				return false;
			}

			// Culture of string is the important part currently.
			if (!string.Equals(first.CurrencyCulture, second.CurrencyCulture, StringComparison.Ordinal))
			{
				return false;
			}

			// Title and names compare with the current culture, while IDs, currency culture and
			// layout XML compare ordinally.
			if (!string.Equals(first.Title.Text, second.Title.Text, StringComparison.CurrentCulture))
			{
				return false;
			}

			// Counts are checked first because Zip stops at the shorter sequence and would miss
			// extra providers.
			if (System.Linq.Enumerable.Count(first.DataProviders) != System.Linq.Enumerable.Count(second.DataProviders))
			{
				return false;
			}

			// Providers are compared by position, so the same providers in another order are not
			// similar.
			foreach (System.Tuple<ILayoutDataProviderXmlElement, ILayoutDataProviderXmlElement> compareContainer in System.Linq.Enumerable.Zip(first.DataProviders, second.DataProviders, (o1, o2) =>
			new System.Tuple<ILayoutDataProviderXmlElement, ILayoutDataProviderXmlElement>(o1, o2)))
			{
				// Naming and ID equal?
				if (!string.Equals(compareContainer.Item1.UniqueID, compareContainer.Item2.UniqueID, StringComparison.Ordinal)
					|| !string.Equals(compareContainer.Item1.Name, compareContainer.Item2.Name, StringComparison.CurrentCulture))
				{
					return false;
				}
			}

			// Only the container count is compared, not container contents.
			if (first.Count != second.Count)
			{
				return false;
			}

			if (includeLayoutTree && !string.Equals(first.LayoutGroup.Xml, second.LayoutGroup.Xml, StringComparison.Ordinal))
			{
				return false;
			}

			return true;
		}
	}
}
