namespace Meldanix.WorkView.Core.ReportProcessor
{
	/// <summary>
	/// Provides utility functions for Filters
	/// </summary>
	public class FilterUtility
	{
	}
}
