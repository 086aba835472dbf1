/*
 * Differs from its base view only in reporting that sorting is supported; construction passes
 * straight through.
 */
using Meldanix.Controls.Web.DataSources;

namespace Meldanix.Controls.Web.UniversalListControl
{
	public class MailboxDataSourceView : XmlOBDataSourceView
	{
		internal MailboxDataSourceView(XmlOBDataSource owner, string name)
			: base(owner, name)
		{
		}

		public override bool CanSort
		{
			get
			{
				return true;
			}
		}
	}
}
