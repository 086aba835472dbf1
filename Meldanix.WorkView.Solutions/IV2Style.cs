using Meldanix.WorkView.Internal;
using FenteLor;

namespace Meldanix.WorkView.Solutions
{
	/// <summary>
	/// Permits interaction with Work View styles so that Application Studio can support styles
	/// through an, in memory reflection of styles.
	/// </summary>
	public interface IV2Style : IStyle, ICoreObjectIndexedById, IDataObjectContainer<rmstyle>
	{
        /// <summary>
        /// The view item that owns this style.
        /// </summary>
        long ViewItemID { get; }
		
		/// <summary>
		/// Redeclared here with a setter.
		/// </summary>
		string Value { get; set; }

		/// <summary>
		/// DO NOT USE. Value will be set by Work View.
		/// </summary>
		string ResolvedValue { get; }
	}
}
