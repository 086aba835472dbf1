#region Imports

using System;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Controls.Web.UniversalListControl;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This is the data source for the ReverseKeysetList ultrascreen control.
	/// </summary>
	public class ReverseKeysetDataSource : XmlOBDataSource
	{
		/// <summary>
		/// Constructor method.
		/// </summary>
		public ReverseKeysetDataSource() : base() { EnsureView(); }

		/// <summary>
		/// On a first load the view is ensured again. This is harmless because the view is only
		/// created when missing.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!Page.IsPostBack)
			{
				EnsureView();// Ensure the view is available after page is reloaded from cookie (if logging out)
			}
		}

		/// <summary>
		/// Only create one base view.
		/// </summary>
		protected override void EnsureView()
		{ 
			// Creates the view once and reuses it afterwards.
			if (__View == null)
			{
				__View = new ReverseKeysetDataSourceView(this, string.Empty); 
			}

			base.EnsureView();
		}
	}
}
