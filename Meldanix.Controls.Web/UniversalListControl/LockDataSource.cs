#region Imports

using System;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This is the data source for the LockList ultrascreen control.
	/// </summary>
	public class LockDataSource : XmlOBDataSource
	{
		/// <summary>
		/// Constructor method.
		/// </summary>
		public LockDataSource()
		{
			// The view is created in the constructor so it exists before any page lifecycle event
			// uses it.
			EnsureView();// Ensure the view is available after page is reloaded from cookie (if logging out)
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!Page.IsPostBack)
			{
				// On a first load the view is ensured again. EnsureView creates it only when
				// missing, so repeated calls are harmless.
				EnsureView();// Ensure the view is available after page is reloaded from cookie (if logging out)
			}

		}

		/// <summary>
		/// Only create one base view.
		/// </summary>
		protected override void EnsureView()
		{
			// Creates one LockDataSourceView at most and reuses it on later calls.
			if (__View == null)
			{
				__View = new LockDataSourceView(this, string.Empty);
			}

			base.EnsureView();
		}
	}
}
