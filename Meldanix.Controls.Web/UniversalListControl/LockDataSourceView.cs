#region Imports

using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This is the data source view for the LockList ultrascreen control.
	/// </summary>
	public class LockDataSourceView : XmlOBDataSourceView
	{
		/// <summary>
		/// Internal so that only this assembly, through LockDataSource, creates the view.
		/// </summary>
		internal LockDataSourceView(XmlOBDataSource owner, string name) : base(owner, name) { }

		/// <summary>
		/// Determines whether the view supports sorting.
		/// </summary>
		public override bool CanSort
		{
			get
			{
				// Always sortable, which the sortable header styling in LockList relies on.
				return true;
			}
		}
	}
}
