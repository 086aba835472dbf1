/*
 * Three mapping kinds, Keyword, Property and ConstantValue, numbered 0 to 2.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
	public enum MappingType
	{
		Keyword,

		Property,

		ConstantValue
	}
}
