using Meldanix.Data.StaticQuery;

namespace Meldanix.Data
{
	/// <summary>
	/// Interface methods defined in IModifierOperator
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IModifierOperator<T> where T : DataObject
	{
		/// <summary>
		/// Sets the operator for the constraint to be used with the column to 'EQUALS' the value that is passed.
		/// </summary>
		IModifierValue<T> Equals {get;}

        /// <summary>
		/// Sets the operator for the constraint to be used with the column to 'NOT EQUALS' the value that is passed.
		/// </summary>
		IModifierValue<T> NotEquals {get;}

        /// <summary>
		/// Sets the operator for the constraint to be used with the column to 'GREATER THAN' the value that is passed.
		/// </summary>
		IModifierValue<T> GreaterThan {get;}


        /// <summary>
		/// Sets the operator for the constraint to be used with the column to 'GREATER THAN OR EQUAL TO' the value that is passed.
		/// </summary>
		IModifierValue<T> GreaterThanEquals {get;}


        /// <summary>
		/// Sets the operator for the constraint to be used with the column to 'LESS THAN' the value that is passed.
		/// </summary>
		IModifierValue<T> LessThan {get;}


        /// <summary>
		/// Sets the operator for the constraint to be used with the column to 'LESS THAN OR EQUAL TO' the value that is passed.
		/// </summary>
		IModifierValue<T> LessThanEquals {get;}

        /// <summary>
		/// Sets the operator for the constraint to be used with the column to 'LIKE' the value that is passed.
		/// </summary>
		IModifierValue<T> Like {get;}

		/// <summary>
		/// Sets the operator for the constraint to be used with the column to 'IN' the values in the constant list.
		/// </summary>
		IModifierInClauseValue<T> In {get;}

		/// <summary>
		/// Sets the operator for the constraint to be used with the column to 'NOT IN' the values in the constant list.
		/// </summary>
		IModifierInClauseValue<T> NotIn {get;}

		/// <summary>
		/// Sets the operator for the constraint to the list of values returned from the query.
		/// </summary>
		/// <param name="query">Query to user as a constraint</param>
		IModifierConnector<T> InQuery(ISubQuery query);

		/// <summary>
		/// Sets the operator for the constraint to evaluate if the passed in value is a flag that exists in the column definition.
		/// </summary>
		IModifierConstantValue<T> HasFlagSet {get;}

		/// <summary>
		/// Sets the operator for the constraint to evaluate if the passed in value is a flag that does not exist in the column definition.
		/// </summary>
		/// <returns>Interface to use to set a value to evaluate against.</returns>
		IModifierConstantValue<T> FlagNotSet {get;}

        /// <summary>
        /// Sets the 'IS NULL' in the query.
        /// </summary>
		IModifierNullValue<T> Is {get;}

        /// <summary>
        /// Sets the 'IS NOT NULL' in the query.
        /// </summary>
		IModifierNullValue<T> IsNot {get;}        
	}
}
