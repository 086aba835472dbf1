/*
 * Wraps a client script's text in a named JavaScript function inside a script element.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Text;
using Meldanix.Types;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
	internal static class HtmlRenderingUtilities
	{
		internal static HTMLScript RenderClientSideAPIScript(IClientScript cs)
		{
			StringBuilder itemCode = new StringBuilder();

			itemCode.Append("function __hy_");

			// The name carries scope and id: a Field script with FieldID 42 and event OnChange
			// yields function __hy_ctl42_onchange() { ... }.
			switch (cs.ScopeType)
			{
				case ScriptScope.Screen:
					itemCode.Append("screen").Append(cs.ScreenID);
					break;

				case ScriptScope.View:
					itemCode.Append("view").Append(cs.ViewID);
					break;

				case ScriptScope.Field:
					itemCode.Append("ctl").Append(cs.FieldID);
					break;

				// Any scope other than Screen, View or Field throws instead of emitting a
				// function.
				default:
					throw new NotSupportedException(String.Format("Unknown or not supported client script scope type {0}.", cs.ScopeType));
			}

			// Everything else is shared between all types...
			itemCode.Append("_").Append(cs.EventName.ToLower()).Append("() {").Append(Environment.NewLine).
				Append(cs.ScriptText).Append(Environment.NewLine).
				Append("};");

			return new HTMLScript { InnerText = itemCode.ToString() };
		} // RenderClientSideAPIScript

	}
}
