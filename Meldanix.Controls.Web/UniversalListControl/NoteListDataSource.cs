#region Imports

using System;
using Meldanix.Controls.Web.DataSources;

#endregion

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// This is the data source for the NoteList ultrascreen control.
	/// </summary>
	public class NoteListDataSource : XmlOBDataSource
	{

		/// <summary>
		/// Constructor method.
		/// </summary>
		public NoteListDataSource()
		{
			// The view is created in the constructor so it exists before the page lifecycle uses
			// it.
			EnsureView();// Ensure the view is available after page is reloaded from cookie (if logging out)
		}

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
				__View = new NoteListDataSourceView(this, string.Empty);
			}

			base.EnsureView();
		}
	}
}
