/*
 * Combinable bit flags; Keyword | Property, for example, gives 3.
 */
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions
{
	[Flags]
	public enum CheckProcessingActionFlags
	{
		Keyword = 1,
		Property = 2,
		Constant = 4
	}
}
