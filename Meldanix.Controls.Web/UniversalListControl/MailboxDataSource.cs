using System;

using Meldanix.Applications.Web;
using Meldanix.Controls.Web.DataSources;

using Infragistics.Web.UI;

namespace Meldanix.Controls.Web.UniversalListControl
{
	/// <summary>
	/// XML-backed data source for mailbox messages that installs a sortable view.
	/// </summary>
	public class MailboxDataSource : XmlOBDataSource
	{
		public MailboxDataSource() : base()
		{
			// Creating the view here means it exists before OnLoad, even on postbacks.
			EnsureView();
		}

		protected override void OnLoad(EventArgs e)
		{
			// Call the base OnLoad
			base.OnLoad(e);

			// Initialize the view
			if (Page.IsPostBack == false)
			{
				EnsureView();
			}
		}

		/// <summary>
		/// Installs the mailbox view first, so that the base method does not create its default
		/// view.
		/// </summary>
		protected override void EnsureView()
		{
			if (__View == null)
			{
				__View = new MailboxDataSourceView(this, String.Empty);
			}

			// This calls it's base class EnsureView(), which will create the default
			// view if we didn't create one above.
			base.EnsureView();
		}
	}
}
