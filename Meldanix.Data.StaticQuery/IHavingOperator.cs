using System.ComponentModel;
namespace Meldanix.Data.StaticQuery {
    /// <summary>
    /// Interface for having an operator in a having clause
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public interface IHavingOperator {
		/// <summary>
		/// Equals hides object.Equals for this type; it starts a comparison.
		/// </summary>
		IHavingValue Equals { get; }
		IHavingValue NotEquals { get; }
		IHavingValue GreaterThan { get; }
		IHavingValue GreaterThanEquals { get; }
		IHavingValue LessThan { get; }
        IHavingValue LessThanEquals { get; }
    }
}
