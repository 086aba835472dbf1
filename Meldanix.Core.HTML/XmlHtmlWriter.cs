/*
 * Writes XML with end tags suited to HTML. It records the local name of the most recently started
 * element, and unless that name is br or hr, WriteEndElement writes a full closing tag, so an
 * empty div becomes <div></div> rather than <div />.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Collections.Generic;

namespace Meldanix.Core.HTML {
	internal class XmlHtmlWriter : XmlTextWriter {
		private string _openingElement = string.Empty;
		private static readonly List<string> _selfCloseableTags = new List<string>(new string[] { "br", "hr"});

		public XmlHtmlWriter(Stream stream, Encoding en) : base(stream, en) {
			// do nothing
		}

		public override void WriteEndElement() {
			if (_selfCloseableTags.IndexOf(this._openingElement) < 0) {
				// Cannot close this tag
				// Do not use empty xml-format
				WriteFullEndElement();
			}
			else {
				base.WriteEndElement();
			}
		}

		public override void WriteStartElement(string prefix, string localName, string ns) {
			base.WriteStartElement(prefix, localName, ns);
			this._openingElement = localName;
		}
	}
}
