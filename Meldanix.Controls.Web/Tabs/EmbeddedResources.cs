/*
 * Maps the tab control's embedded stylesheets, scripts and edge images to their manifest resource
 * names, and turns those names into page URLs or script registrations. Each tab position (top,
 * right, bottom, left) has a style, a script and two edge images, and each image has a light name
 * and a dark-mode name. The dark-mode names add a Darkmode segment before the file name. Both
 * helpers resolve resources against the Tabs type, so the names work only for resources compiled
 * into the assembly that holds Tabs.
 */
using System.Web.UI;

namespace Meldanix.Controls.Web.Tabs {
  internal static class EmbeddedResources {
    /// <summary>
    /// These values are full manifest names (namespace, then folder path, then file name), so
    /// renaming or moving a file under Scripts, Styles or Images means changing the matching
    /// constant.
    /// </summary>
    public const string TabsClientScript = "Meldanix.Controls.Web.Tabs.Scripts.TabsClientScript.js";
    public const string TabsStyle = "Meldanix.Controls.Web.Tabs.Styles.TabsStyle.css";

    #region TopTabs

    public const string TopTabsStyle = "Meldanix.Controls.Web.Tabs.Styles.TopTabsStyle.css";
    public const string TopTabsScript = "Meldanix.Controls.Web.Tabs.Scripts.TopTabsScript.js";
    /// <summary>
    /// Horizontal strips (top and bottom) use left and right edge images, while the vertical strips
    /// below use top and bottom ones.
    /// </summary>
    public const string TopTabLeftImage = "Meldanix.Controls.Web.Tabs.Images.TopTabLeft.gif";
    public const string TopTabRightImage = "Meldanix.Controls.Web.Tabs.Images.TopTabRight.gif";
    public const string TopTabLeftImageDarkMode = "Meldanix.Controls.Web.Tabs.Images.Darkmode.TopTabLeft.gif";
    public const string TopTabRightImageDarkMode = "Meldanix.Controls.Web.Tabs.Images.Darkmode.TopTabRight.gif";

    #endregion

    #region Right Tabs

    public const string RightTabsStyle = "Meldanix.Controls.Web.Tabs.Styles.RightTabsStyle.css";
    public const string RightTabsScript = "Meldanix.Controls.Web.Tabs.Scripts.RightTabsScript.js";
    public const string RightTabBottomImage = "Meldanix.Controls.Web.Tabs.Images.RightTabBottom.gif";
    public const string RightTabTopImage = "Meldanix.Controls.Web.Tabs.Images.RightTabTop.gif";
    public const string RightTabBottomImageDarkMode = "Meldanix.Controls.Web.Tabs.Images.Darkmode.RightTabBottom.gif";
    public const string RightTabTopImageDarkMode = "Meldanix.Controls.Web.Tabs.Images.Darkmode.RightTabTop.gif";

    #endregion

    #region Bottom Tabs

    public const string BottomTabsStyle = "Meldanix.Controls.Web.Tabs.Styles.BottomTabsStyle.css";
    public const string BottomTabsScript = "Meldanix.Controls.Web.Tabs.Scripts.BottomTabsScript.js";
    public const string BottomTabLeftImage = "Meldanix.Controls.Web.Tabs.Images.BottomTabLeft.gif";
    public const string BottomTabRightImage = "Meldanix.Controls.Web.Tabs.Images.BottomTabRight.gif";
    public const string BottomTabLeftImageDarkMode = "Meldanix.Controls.Web.Tabs.Images.Darkmode.BottomTabLeft.gif";
    public const string BottomTabRightImageDarkMode = "Meldanix.Controls.Web.Tabs.Images.Darkmode.BottomTabRight.gif";

    #endregion

    #region Left Tabs

    public const string LeftTabsStyle = "Meldanix.Controls.Web.Tabs.Styles.LeftTabsStyle.css";
    public const string LeftTabsScript = "Meldanix.Controls.Web.Tabs.Scripts.LeftTabsScript.js";
    public const string LeftTabBottomImage = "Meldanix.Controls.Web.Tabs.Images.LeftTabBottom.gif";
    public const string LeftTabTopImage = "Meldanix.Controls.Web.Tabs.Images.LeftTabTop.gif";
    public const string LeftTabBottomImageDarkMode = "Meldanix.Controls.Web.Tabs.Images.Darkmode.LeftTabBottom.gif";
    public const string LeftTabTopImageDarkMode = "Meldanix.Controls.Web.Tabs.Images.Darkmode.LeftTabTop.gif";

    #endregion

    /// <summary>
    ///   Get the URL for an embedded resource.
    /// </summary>
    /// <param name = "page">The Page object containing the given resource.</param>
    /// <param name = "resourceName">The name of the embedded resource.</param>
    /// <returns>The URL of the resource.</returns>
    public static string GetWebResourceUrl(Page page, string resourceName) {
      // Checked up front because both helpers dereference page.ClientScript immediately.
      if (page == null) {
        throw new System.ArgumentNullException("The Page object cannot be null.");
      }
      // The URL points at the ASP.NET resource handler rather than a file, and that handler serves
      // only names declared with a WebResource attribute in the Tabs assembly.
      return page.ClientScript.GetWebResourceUrl(typeof(Tabs), resourceName);
    }

    /// <summary>
    ///   Register a client script resource for the given page.
    ///   Resource must be a .js file.
    /// </summary>
    /// <param name = "page">The Page object where the resource will be registered.</param>
    /// <param name = "resourceName">The name of the resource.</param>
    public static void RegisterClientScriptResource(Page page, string resourceName) {
      if (page == null) {
        throw new System.ArgumentNullException("The Page object cannot be null.");
      }
      // ClientScriptManager keys the registration by type and resource name, so repeated calls for
      // the same script on one page emit a single script tag.
      page.ClientScript.RegisterClientScriptResource(typeof(Tabs), resourceName);
    }
  }
}
