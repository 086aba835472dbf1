namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// What an approval rule condition evaluated to: true or false, or that it groups child
	/// conditions which must all (AND) or any (OR) be true. Pass and Fail, and the
	/// ...MustBeTrue names, are the same results under the names the conditions use.
	/// </summary>
	public enum ConditionEvalResult
	{
		False = 0,
		Fail = False,
		True = 1,
		Pass = True,
		AndCondition = 2,
		AllChildrenMustBeTrue = AndCondition,
		OrCondition = 3,
		AnyChildMustBeTrue = OrCondition
	}
}
