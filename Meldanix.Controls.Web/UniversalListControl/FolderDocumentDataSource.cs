using System;
using System.IO;
using System.Xml;
using Meldanix.Controls.Web.DataSources;
using Meldanix.Applications.Web.Utilities;
using Meldanix.Types;
using System.Xml.Xsl;
using System.Reflection;

namespace Meldanix.Controls.Web.UniversalListControl {
  /// <summary>
  /// Custom <see cref="DataSourceControl"/> for the <see cref="FolderDocumentList"/>, based on WebService/SOA style calls.
  /// </summary>
  public class FolderDocumentDataSource : XmlOBDataSource {

    #region Constructors

    /// <summary>
    /// Create a new instance of this <see cref="FolderDocumentDataSource"/>.
    /// </summary>
    public FolderDocumentDataSource() {
      // Creating the view in the constructor means the view exists before any lifecycle event asks
      // for it.
      EnsureView();
    }

    #endregion

    #region DataSource Events

    protected override void OnLoad(EventArgs e) {
      base.OnLoad(e);

      // Repeats the view check on first load only. EnsureView only creates a view when __View is
      // null, so this does not replace one built earlier.
      if(!Page.IsPostBack) {
        this.EnsureView();
      }
    }

    protected override void EnsureView() {
      // Installs the folder-specific view before base.EnsureView runs, so the base class keeps it
      // instead of creating a generic one.
      if(__View == null) {
        __View = new FolderDocumentDataSourceView(this, string.Empty);
      }

      base.EnsureView();
    }

    #endregion

  }

  /// <summary>
  /// Internal class for handling the specific data retrieval needs of the FolderDocumentDataSource.
  /// </summary>
  public class FolderDocumentDataSourceView : XmlOBDataSourceView, IRequiresVerboseXmlTransformationDataSourceView {
    internal FolderDocumentDataSourceView(XmlOBDataSource owner, string name) : base(owner, name) { }

    #region Properties

    public override bool CanSort {
      get { return true; }
    }

    #endregion

    #region Private Variables

    private static readonly string __EmbeddedXsltFilePath =
        "Meldanix.Controls.Web.UniversalListControl.Lists.FolderDocument.FolderDocumentList.xslt";

    #endregion

    /// <summary>
    /// Allows for a plugin to apply an XSLT transformation to an original xml to 
    /// generate the xml that is expected by the calling client.
    /// </summary>
    /// <param name="xml">Original xml</param>
    /// <returns>Transformed xml</returns>
    public string TransformVerboseXml(string xml) {
      string result = string.Empty;

      using(StringWriter outputStrWriter = new StringWriter()) {
        // The resource is looked up in the assembly that defines SoaDataSourceView, so the
        // embedded XSLT must be compiled into that assembly under exactly __EmbeddedXsltFilePath.
        Assembly thisNamespace = typeof(SoaDataSourceView).Assembly;
        // GetManifestResourceStream returns null when the resource name does not match, and the
        // XmlTextReader constructor then throws.
        using(Stream xsltFile = thisNamespace.GetManifestResourceStream(__EmbeddedXsltFilePath)) {
          using(XmlTextReader inputXmlTextReader =
              new XmlTextReader(xml, XmlNodeType.Document, null)) {
            // DTDs in both the input and the stylesheet are skipped rather than processed.
            inputXmlTextReader.DtdProcessing = DtdProcessing.Ignore;
            using(XmlTextReader xsltXmlTextReader = new XmlTextReader(xsltFile)) {
              xsltXmlTextReader.DtdProcessing = DtdProcessing.Ignore;

              // The stylesheet is loaded and compiled again on every call. Nothing here caches it.
              XslCompiledTransform transformer = new XslCompiledTransform();
              transformer.Load(xsltXmlTextReader);
              using(var xmlWriter = XmlWriter.Create(outputStrWriter, transformer.OutputSettings)) {

                transformer.Transform(inputXmlTextReader, xmlWriter);
                // Read inside the writer's using block, so output still buffered in the XmlWriter
                // may not have reached the StringWriter yet.
                result = outputStrWriter.ToString();
              }
            }
          }
        }
      }

      return result;
    }
  }
}
