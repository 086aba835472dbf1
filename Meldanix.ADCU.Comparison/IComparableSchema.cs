namespace Meldanix.ADCU.Comparison
{
	/// <summary>
	/// Gets the SchemaObjectInfo in a SchemaType.ServerSchema or a SchemaType.DataSchema
	/// </summary>
	public interface IComparableSchema
	{
		/// <summary>
		/// Returns the schema that the comparison tool checks within the given context.
		/// </summary>
		SchemaObjectInfo GetSchema(ComparisonContext context);
	}
}
