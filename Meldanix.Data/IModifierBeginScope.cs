namespace Meldanix.Data
{
	/// <summary>
	/// Follows WHERE, AND, OR or the opening of a scope in an UPDATE or DELETE: its first condition.
	/// </summary>
	public interface IModifierBeginScope<T> : IModifierColumn<T>, IModifierBeginScopedConstraint<T>, IModifierExists<T> where T : DataObject
	{
	}
}
