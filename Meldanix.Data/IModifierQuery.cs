namespace Meldanix.Data
{
	/// <summary>
	/// Interface to create modifiers to set DML query properties
	/// </summary>
	/// <remarks>Not meant to be consumed directly by product teams. Ignore.</remarks>
	public interface IModifierQuery : Meldanix.Data.StaticQuery.IDebugString
	{
        /// <inheritdoc cref="StaticQuery.FluentInterfaceQuery.SuppressParameterization"/>
        bool SuppressParameterization { get; set; }
    }

	/// <summary>
	/// A finished UPDATE or DELETE of the rows of T.
	/// </summary>
	public interface IModifierQuery<T> : IModifierQuery where T : DataObject
	{
	}
}
