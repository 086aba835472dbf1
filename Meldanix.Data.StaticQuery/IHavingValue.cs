using System.ComponentModel;
namespace Meldanix.Data.StaticQuery {
    /// <summary>
    /// Interface for having a constant value or function in a having clause
    /// </summary>
	[EditorBrowsable( EditorBrowsableState.Never )]
	public interface IHavingValue {
		/// <summary>
		/// Value is a placeholder filled in at run time.
		/// </summary>
		IPostHaving Value { get; }
        IPostHaving ConstantValue(object value);
    }
}
