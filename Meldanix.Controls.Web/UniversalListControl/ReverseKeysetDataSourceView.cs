namespace Meldanix.Controls.Web.UniversalListControl
{
    #region Imports

    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Xsl;
    using Meldanix.Controls.Web.DataSources;

    #endregion

    /// <summary>
    /// This is the data source view for the ReverseKeysetList ultrascreen control.
    /// </summary>
    public class ReverseKeysetDataSourceView : XmlOBDataSourceView, IRequiresVerboseXmlTransformationDataSourceView
	{

		#region Fields

		/// <summary>
		/// This file path references the embedded resource stylesheet.  The stylesheet will translate from the simple XML which comes back from SearchSortPageRetrieve to the verbose legacy formatted XML needed by the download scripts as well as the universal list control.
		/// </summary>
		private readonly static string __EmbeddedXsltFilePath = "Meldanix.Controls.Web.UniversalListControl.Lists.ReverseKeyset.ReverseKeysetList.xslt";

		#endregion

		/// <summary>
		/// Internal so that only ReverseKeysetDataSource creates the view.
		/// </summary>
		internal ReverseKeysetDataSourceView(XmlOBDataSource owner, string name) : base(owner, name) { }

		/// <summary>
		/// Determines whether the view supports sorting.
		/// </summary>
		public override bool CanSort
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Performs the transformation to the legacy format.
		/// </summary>
		/// <param name="xml">The simple XML from SearchSortPageRetrieve.</param>
		/// <returns>The verbose legacy formatted XML string.</returns>
		public string TransformVerboseXml(string xml)
		{
			string result = string.Empty;
			using (StringWriter sw = new StringWriter())
			{
				// The stylesheet is looked up in the assembly that holds SoaDataSourceView, so it
				// must be embedded there under the exact resource name.
				Assembly thisAssembly = typeof(SoaDataSourceView).Assembly;
				// GetManifestResourceStream returns null when the name does not match, and the
				// XmlTextReader constructor below then throws.
				using (Stream stream = thisAssembly.GetManifestResourceStream(__EmbeddedXsltFilePath))
				{
						// The string is parsed as a whole document fragment, not read as a file
						// path or URL.
						using (XmlTextReader inputReader = new XmlTextReader(xml, XmlNodeType.Document, null))
						{
							// DTDs in the input are ignored, not processed.
							inputReader.DtdProcessing = DtdProcessing.Ignore;
							using (XmlTextReader xsltReader = new XmlTextReader(stream))
							{
								xsltReader.DtdProcessing = DtdProcessing.Ignore;
								XslCompiledTransform xst = new XslCompiledTransform();
								// The stylesheet is compiled again on every call, so each call
								// pays the full load cost.
								xst.Load(xsltReader);

								// The writer uses the stylesheet's own output settings, so
								// encoding and indentation come from the XSLT.
								using (XmlWriter outputWriter = XmlWriter.Create(sw, xst.OutputSettings))
								{
									xst.Transform(inputReader, outputWriter);
									// The writer is flushed before the text is read, so output
									// buffered in the writer is included.
									outputWriter.Flush();
									result = sw.ToString();
								}
							}
						}
				}
			}
			return result;
		}

	}
}
