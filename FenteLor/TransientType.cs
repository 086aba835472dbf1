namespace FenteLor
{
	/// <summary>
	/// The possible types of transient fields
	/// </summary>
	enum TransientType
	{
		/// <summary>
		/// A regular old transient field like "Field"
		/// </summary>
		NormalField = 0,
		/// <summary>
		/// A transient field that is part of a calculation
		/// or outer join like "(Field1 - Field2)" or
		/// "Table.Field1"
		/// </summary>
		Calculation,
		/// <summary>
		/// A transient field that is defined in the SQL tag
		/// </summary>
		SQLExpression,
		/// <summary>
		/// Whether the field is persisted or not
		/// </summary>
		Persisted = 0x80,
		/// <summary>
		/// A transient field that has a mode
		/// </summary>
		Mode = 3
	}
}
