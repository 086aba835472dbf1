/*
 * Represents an HTML button element by passing the tag name "button" to the base element class,
 * with no members of its own.
 */
using System.Web;
using System.Web.UI;

using Meldanix.Core;
using Meldanix.Types;
using Meldanix.Logging;
using Meldanix.Localization;
using System.Web.UI.HtmlControls;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
	public class HTMLButton : HTMLElement
	{
		public HTMLButton() : base("button") { }
	}
}
