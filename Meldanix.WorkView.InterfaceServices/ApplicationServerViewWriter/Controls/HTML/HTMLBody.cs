/*
 * Represents the HTML body element. Both constructors pass the tag name "body" to the base
 * element, and one also sets the owning page.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;

using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
	public class HTMLBody : HTMLElement, IHtmlBody
	{
		public HTMLBody() : base("body") { }
		public HTMLBody(HTMLPage htmlPage) : base("body")
		{
			Page = htmlPage;
		}
	}

}
