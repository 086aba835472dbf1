/*
 * Writes the document type declaration at the top of a page. The text comes from the DefaultValue
 * attribute on the chosen DOCTYPES member. When that member has no such attribute, a warning is
 * logged and the HTML5 declaration is written instead.
 */
using System.Linq;
using System.ComponentModel;
using System.Web.UI;

using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML
{
	public class HTMLDocType : HTMLVoidElement, IHtmlDocumentType
	{
		private HTMLEnumerations.DOCTYPES _doctype;

		#region Constructors
		/// <summary>
		/// With no argument, the document type is HTML_5.
		/// </summary>
		public HTMLDocType() : base("DOCTYPE")
		{
			DocType = HTMLEnumerations.DOCTYPES.HTML_5;
		}
		public HTMLDocType(HTMLEnumerations.DOCTYPES doctype) : base("DOCTYPE")
		{
			DocType = doctype;
		}
		#endregion
		#region Properties
		public HTMLEnumerations.DOCTYPES DocType { get { return this._doctype; } private set { this._doctype = value; } }
		#endregion
		#region Methods
		public override void Render(HtmlTextWriter writer)
		{
			// Reads the DefaultValue attributes declared on the field of the selected enum member;
			// the first attribute's value is the exact text written out.
			DefaultValueAttribute[] defaultValue = (DefaultValueAttribute[])_doctype.GetType().GetField(_doctype.ToString()).GetCustomAttributes(typeof(DefaultValueAttribute), false);

			if (defaultValue != null && defaultValue.Length > 0)
			{
				writer.Write(defaultValue[0].Value.ToString());
			}
			else
			{
				WarningLogWriter.Write("Couldn't get DOCTYPE from property defaulting to \"<!DOCTYPE html>\".");
				writer.Write("<!DOCTYPE html>");
			}

			// Ends the line so the next element starts on a new line.
			writer.WriteLine();
		}
		#endregion
	}
}
