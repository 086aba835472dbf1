/*
 * Writes one template value into the report output, choosing how to resolve the macro by the
 * runtime type of the source object. WorkView objects, view data and sources with no matching type
 * get the full path, which handles hyperlink and previous-value markers and an optional format
 * spec. Entity items, reportable items, documents and XML nodes resolve a single address with no
 * markers. Every path passes the value through adjustValForOutputStyle, which escapes it for the
 * report's Html, Text or Rtf style before it is appended to sbCurrent.
 */
namespace Meldanix.WorkView.Core.ReportProcessor {
	using System;
	using System.ComponentModel.Design;
	using System.Xml;

	using Entity;

	using IDocument = Meldanix.IDocument;

	internal class DataPlaceholder : TemplateBlock {

		internal DataPlaceholder(TemplateBlock parent, string macro, string blockParameters)
			: base(parent, MacroType.DataPlaceholder, blockParameters) {
			// The raw macro text is kept because XML sources resolve against it and Execute checks
			// its first character.
			origMacro = macro;
			parseForParameters(macro);
		}

		private string origMacro {
			get;
			set;
		}

		protected internal override void Execute(object _sourceObject) {
			// Order matters: a Core.Object is matched before IViewData, and the first character
			// only decides when no type matches. A macro not starting with '@' still resolves with
			// no object, while one starting with '@' throws.
			if (_sourceObject is Meldanix.WorkView.Core.Object) {
				executeForWorkviewObject(_sourceObject as IObject);
			} else if (_sourceObject is IViewData) {
				executeForWorkviewObject(_sourceObject as IViewData);
			} else if (_sourceObject is EntityItem) {
				executeForEntityItem(_sourceObject as EntityItem);
			} else if (_sourceObject is ReportableItem) {
				executeForNameValuePairCollection(_sourceObject as ReportableItem);
			} else if (_sourceObject is XmlNode) {
				executeForXmlNode(_sourceObject as XmlNode);
            }else if (_sourceObject is IDocument) {
				executeForDocument(_sourceObject as IDocument);
            } else if (origMacro[0]!='@') {
				executeForWorkviewObject(null);
			} else {
				throw new NotImplementedException("DataPlaceholder object source has not been implemented: " + _sourceObject.GetType().Name);
			}
			
		}


		private void executeForWorkviewObject(object sourceObject) {
			// _valueParts[0] holds the address with its markers and _valueParts[1] an optional
			// format spec; the unmodified dataAddress is used later for the dotted-address test.
			string dataAddress = _valueParts[0];
			string tempDataAddress = dataAddress.Substring(0);
			// The two calls with '+' feed hyperLink and then generatePopLink, so a second plus
			// marker is what turns on the related-object lookup; '-' selects the previous
			// attribute value instead of the current one.
			bool hyperLink = testAndRemove(ref tempDataAddress, '+');
			bool generatePopLink = testAndRemove(ref tempDataAddress, '+');
			bool prev = testAndRemove(ref tempDataAddress, '-');
			IObject wvObject = sourceObject as IObject;
			Int64 objID = 0;
			Int64 classID = 0;

			// maintain reference to the initial or run-time object context
			if (wvObject != null) {
				classID = wvObject.ClassID;
				objID = wvObject.ID;
			}
		        
			getRemoveBracketString(ref tempDataAddress);
		        
			string val = "";
			if (!prev) {
				val = ResolveMetadataValue(sourceObject, tempDataAddress, true, true).ToString();
			} else {
				val = wvObject.GetPreviousAttributeValueBy(tempDataAddress, false);
			}
			if (_valueParts.Length>1)
				val = FormatToSpecification(val, _valueParts[1], true).ToString();

			// Taken before adjustValForOutputStyle, which turns a null for an undotted address
			// into a single space; this flag keeps such a missing value out of the output
			// entirely.
			bool isVariableDNE = (val == null);

			val = adjustValForOutputStyle(tempDataAddress, val);

			// assemble html output
			if (!isVariableDNE) {
				bool linkedObjEmpty = false;
				if (hyperLink) {
					// if object-qualified then resolve to adjacent object
					if (dataAddress.LastIndexOf('.') > 0 & generatePopLink) {
						IObject linkedObj = wvObject == null ? null : wvObject.GetRelatedObject(tempDataAddress);
						if (linkedObj != null) {
							objID = linkedObj.ID;
							classID = linkedObj.ClassID;
						} else {
							linkedObjEmpty = true;
						}
					}
					if (hyperLink && !linkedObjEmpty) {
						sbCurrent.Append("<a href=\"");
						sbCurrent.Append(_rptProcessor.getObjPopBaseURL());
						sbCurrent.AppendFormat("/Workview/ObjectPop.aspx?objectId={0}&classID={1}\">", objID, classID);
					}
				}

				sbCurrent.Append(val);
				if (hyperLink && !linkedObjEmpty) {
					sbCurrent.Append("</a>");
				}
			}
		}

		private void executeForEntityItem(EntityItem sourceObject) {
			string dataAddress = _macro;
			string val = ResolveMetadataValue(sourceObject, dataAddress, true, true).ToString();
			val = adjustValForOutputStyle(dataAddress, val);
			sbCurrent.Append(val);
		}

		private void executeForNameValuePairCollection(ReportableItem sourceObject) {
			string dataAddress = _blockDetail;
			string val = ResolveMetadataValue(sourceObject, dataAddress, true, true).ToString();
			val = adjustValForOutputStyle(dataAddress, val);
			sbCurrent.Append(val);
		}

		private void executeForDocument(IDocument sourceObject) {
			string dataAddress = _blockDetail;
			string val = ResolveMetadataValue(sourceObject, dataAddress, true, true).ToString();
			val = adjustValForOutputStyle(dataAddress, val);
			sbCurrent.Append(val);
		}

		private void executeForXmlNode(XmlNode sourceObject) {
			// XML nodes resolve against the raw macro, while entity items use _macro and
			// reportable items and documents use _blockDetail.
			string dataAddress = origMacro;	// match CaseInsensitive
			string val = ResolveMetadataValue(sourceObject, dataAddress, true, true).ToString();
			val = adjustValForOutputStyle(dataAddress, val);
			sbCurrent.Append(val);
		}

		private string adjustValForOutputStyle(string macro, string val) {
			if (val == null) {
				// A null value whose tag holds a backslash or brace after its first character is
				// taken as RTF markup inside the tag and stops the report; a null for a dotted
				// address stays null.
				if (macro.IndexOfAny(new char[] {'\\', '{', '}'}) > 0) {
					throw new System.Exception(string.Format("Tag '<<{0}>>' appears to have been corrupted with unexpected characters.  Please fix the template or run the template cleanup script to remove the characters from this tag.", macro));
				}
				if (macro.IndexOf('.')<0) { 
					val = " ";
				}
			} else {	// this was the only thing the old code did for non-control cases
				switch (_rptProcessor.Style) {
				case ReportStyle.Html:
				case ReportStyle.Text:
					val = System.Net.WebUtility.HtmlEncode(val);
					// For example "a\n\nb\nc" becomes "a<p/>b<br/>c"; double newlines are replaced
					// first so they become paragraphs rather than two breaks.
					if (val.IndexOf('\n') > 0) {
						val = val.Replace("\n\n", "<p/>");
						val = val.Replace("\n", "<br/>");
					}
					break;
				case ReportStyle.Rtf:
					bool processed = false;
					System.Text.StringBuilder sb = new System.Text.StringBuilder(val.Length + 128);
					foreach (char c in val) {
						switch (c) {
						case '\\':
						case '{':
						case '}':
							sb.Append("\\"+c);
							processed = true;
							break;
						default:
							if (c>128) {
								sb.Append("\\u" + Convert.ToInt64(c) + "?");
								processed = true;
							} else {
								sb.Append(c);
							}
							break;
						}
					}
					if (processed) {
						val = sb.ToString();
					}
					break;
				}
			}
			return val;
		}
	}
}
