namespace Meldanix.Data
{
	/// <summary>
	/// Interface with methods defined to connect a constraint query with another constraint query.
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierConnector<T> : IEndOfModifier<T>, IModifierEndScopedConstraint<T>, IModifierQuery<T> where T : DataObject
	{

		/// <summary>
		/// Sets the And statement to prepare a new constraint.
		/// </summary>
		IModifierBeginScope<T> And {get;}

		/// <summary>
		/// Sets the Or statement to prepare a new constraint.
		/// </summary>
		IModifierBeginScope<T> Or {get;}
	}
}
