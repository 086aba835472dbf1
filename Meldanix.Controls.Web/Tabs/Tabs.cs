/*
 * Server control that renders a tab strip by running an XML tab description through an XSLT
 * stylesheet embedded in the assembly, writing an inline link to the tabs stylesheet first.
 * OnPreRender registers the client script. RenderContents then loads TabsXml, applies the shared
 * compiled transform with the control's ClientID and two image URLs as parameters, and writes the
 * resulting HTML. The compiled transform lives in a static field, so it is built on the first
 * render and reused by every instance after that.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Xml;
using System.Xml.Xsl;
using Meldanix.Applications.Web;

namespace Meldanix.Controls.Web.Tabs {
  [
  ToolboxData("<{0}:Tabs runat=server></{0}:Tabs>")
  ]
  public class Tabs : MeldanixWebControl, INamingContainer {
    /// <summary>
    /// Shared by all instances and requests; it stays null until GetTabsHtmlAsString first needs
    /// it.
    /// </summary>
    private static XslCompiledTransform xslTabsDoc;
    private string _dmsVirtualRoot = "";
    private string _imagePath = "/Images/Tabs/";
    private string _imageTop = "VerticalTabTop.gif";
    private string _imageBottom = "VerticalTabBottom.gif";
    /// <summary>
    /// The default is an empty collection, so an unset control renders whatever the stylesheet
    /// produces for no tabs.
    /// </summary>
    private string _tabsXml = "<TabCollection></TabCollection>";

    public string DmsVirtualRoot {
      get { return _dmsVirtualRoot; }
      set { _dmsVirtualRoot = value; }
    }

    public string ImagePath {
      get { return _imagePath; }
      set { _imagePath = value; }
    }

    public string ImageTop {
      get { return _imageTop; }
      set { _imageTop = value; }
    }

    public string ImageBottom {
      get { return _imageBottom; }
      set { _imageBottom = value; }
    }

    public string TabsXml {
      get { return _tabsXml; }
      set { _tabsXml = value; }
    }

    protected override void OnPreRender(EventArgs e) {
      EnsureChildControls();
      base.OnPreRender(e);

      //write out our client script block to the page
      Page.ClientScript.RegisterClientScriptResource(typeof(Tabs), typeof(Tabs).Namespace + ".Scripts.TabsClientScript.js");
    }

    protected override void RenderContents(HtmlTextWriter writer) {
      //render out the css link to the page
      string styleSheetUrl = Page.ClientScript.GetWebResourceUrl(typeof(Tabs), EmbeddedResources.TabsStyle);

      writer.Write(string.Format("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" />", styleSheetUrl));

      //render out the tab strings
      writer.Write(GetTabsHtmlAsString(_tabsXml));
    }

    private string GetTabsHtmlAsString(string xml) {
      var xmldoc = new XmlDocument();
      SecureXmlDocument.SecureLoadXml(xmldoc, xml);

      using (var stringWriter = new StringWriter()) {
        if (xslTabsDoc == null) {
          xslTabsDoc = GetCompiledTransform();
        }
        var arg = new XsltArgumentList();
        arg.AddParam("ClientID", "", ClientID);
        // The image parameters are plain concatenations. With the defaults, "" + "/Images/Tabs/" +
        // "VerticalTabTop.gif" gives "/Images/Tabs/VerticalTabTop.gif", so any separators must
        // already be inside the parts.
        arg.AddParam("TopImage", "", DmsVirtualRoot + ImagePath + ImageTop);
        arg.AddParam("BottomImage", "", DmsVirtualRoot + ImagePath + ImageBottom);
        xslTabsDoc.Transform(xmldoc, arg, stringWriter);

        return stringWriter.ToString();
      }
    }

    private XslCompiledTransform GetCompiledTransform() {
      var transform = new XslCompiledTransform();

      // Under the lock, a transform already stored by another thread is returned instead of
      // loading the stylesheet again.
      lock (typeof(Tabs)) {
        if (xslTabsDoc == null) {
          using (Stream stream = GetType().Assembly.GetManifestResourceStream("Meldanix.Controls.Web.Tabs.Xslts.Tabs.xslt")) {
            using (var sr = new StreamReader(stream)) {
              string input = sr.ReadToEnd();
              using (var xmlStream = new StringReader(input)) {
                using (var reader = new XmlTextReader(xmlStream)) {
                  // Any DTD in the embedded stylesheet is skipped rather than processed while
                  // loading.
                  reader.DtdProcessing = DtdProcessing.Ignore;
                  transform.Load(reader, null, null);
                }
              }
            }
          }
        }
        else {
          transform = xslTabsDoc;
        }
      }

      return transform;
    }
  }
}
