using System.ComponentModel;
namespace Meldanix.Data.StaticQuery {
    /// <summary>
    /// Interface for having a connector
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
	public interface IHavingConnector : IUnion, ISortOrder, IEndOfQuery {
        /// <summary>
        /// The next having term starts from a column.
        /// </summary>
        IJoinColumn<IHavingOperator> And { get; }
        IJoinColumn<IHavingOperator> Or { get; }
	}
}
