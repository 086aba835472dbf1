namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierBeginScopedConstraint
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierBeginScopedConstraint<T> where T : DataObject
	{
		/// <summary>
		/// Sets the state machine to begin a constraint scoping sequence.
		/// </summary>
		IModifierBeginScope<T> BeginScope {get;}
	}
}
