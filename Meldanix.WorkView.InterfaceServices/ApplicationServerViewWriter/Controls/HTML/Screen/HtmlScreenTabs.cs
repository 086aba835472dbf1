/*
 * Lays out the screen's tab area: a responsive wrapper with a checkbox-driven toggle and the tab
 * list, followed by the object header and a notification bar. Tabs go into the lazily created list
 * through AddTab or AddSingularScreenTab. PreRender then places that list inside the wrapper, so
 * tabs added earlier are kept. Settings must be set before AddTab and PreRender, which read its
 * session, class and object.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
  using System.Linq;
  using Meldanix.Common.Core;
  using Meldanix.WorkView;
  using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
  using Meldanix.WorkView.Providers;
  using Types = Meldanix.Types;

  internal class HtmlScreenTabs : HTMLElement {
    public HtmlScreenTabs() : base("div"){

    }

    private IWorkViewScreenSettings _settings;

    public IWorkViewScreenSettings Settings {
      protected get { return _settings; }

      set {
        if (_settings != value) {
          _settings = value;
        }
      }
    }

    private HTMLElement _tabsElement;

    public HTMLElement TabsElement {
      get { return _tabsElement ?? (_tabsElement = new HTMLElement("ul")); }

      set {
        _tabsElement = value;
      }
    }

    internal void AddTab(IScreen screen, IView viewtab, bool isSelected = false) {

      // Selecting a new tab first clears the flag on every existing HtmlViewTab, so earlier tabs
      // no longer show as selected; children of other types are left alone.
      if (isSelected) {
        foreach (HtmlViewTab tab in TabsElement.Children.Where(x => x.GetType() == typeof(HtmlViewTab))) {
          tab.IsSelected = false;
        }
      }
      TabsElement.Children.Add(
        new HtmlViewTab(Settings.Session, screen, viewtab, Settings.wvClass.DisplayName, isSelected));

    }

    internal void AddSingularScreenTab(IScreen screen) {
      HTMLElement li = new HTMLElement("li");
      // Marks the single screen without view tabs: a plain li set active with view id -2 rather
      // than an HtmlViewTab, so AddTab's deselection pass skips it.
      li.Data.Add("viewid", "-2");
      li.Data.Add("role", "viewtab");
      li.Class.Add("ui-state-active");
      TabsElement.Children.Add(li);
    }

    public override void PreRender() {
      Types.Guard.VerifyArgumentNotNull(Settings, "Settings");
      base.PreRender();
      if (Settings.ViewerType == ViewerType.Thick) {
        _class.Add(string.Format(@"{0} ui-widget-header ui-helper-reset ui-helper-clearfix {1}",
          @"unity-client", "dranerel_wv_viewtabscontrol"));
      } else {
        _class.Add(string.Format(@"{0} ui-widget-header ui-helper-reset ui-helper-clearfix {1}",
          @"unity-client", "dranerel_wv_viewtabscontrol"));
      }
      _data.Add("role", "screentabsheader");
      _data.Add("headercolor", "");
      HTMLElement responsiveDiv = new HTMLElement("div");
      responsiveDiv.Class.Add("dranerel_wv_responsive_tabs");
      responsiveDiv.Class.Add("dranerel_overflow_responsive");


      // Responsive label and checkbox for additional views.
      HTMLInput responsiveCheckbox = new HTMLInput();
      responsiveCheckbox.Type = HTMLEnumerations.InputType.Checkbox;
      responsiveCheckbox.ID = "dranerel_wv_responsive_tabs_toggle";
      responsiveDiv.Children.Add(responsiveCheckbox);


      HTMLLabel responsiveTabsToggle = new HTMLLabel();
      // The label is bound to the checkbox, so clicking the image inside the label toggles that
      // checkbox.
      responsiveTabsToggle.For = responsiveCheckbox;
      responsiveTabsToggle.Class.Add("dranerel_wv_responsive_tabs_toggle");
      responsiveDiv.Children.Add(responsiveTabsToggle);

      HTMLImgBase64 imgBase64 = new HTMLImgBase64();
      imgBase64.Source =
        "data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAABgAAAAYCAYAAADgdz34AAAAGXRFWHRTb2Z0d2FyZQBBZG9iZSBJbWFnZVJlYWR5ccllPAAAADxJREFUeNpi/P//PwMtARMDjcGoBQQBC4zBGJlP1dj+v3wi4/AIIsbRfDCaikZT0WgqGk1FoxYAAUCAAQCSqBgnSHpx+QAAAABJRU5ErkJggg==";
      responsiveTabsToggle.Children.Add(imgBase64);

      HTMLElement responsiveTabsToggleSpan = new HTMLElement("span");
      responsiveTabsToggle.Children.Add(responsiveTabsToggleSpan);

      TabsElement.Class.Add("ui-helper-clearfix");
      responsiveDiv.Children.Add(TabsElement);

      _children.Add(responsiveDiv);
      // The header shown under the tabs is looked up for the current object and gets the same
      // Settings, so its own PreRender guard passes.
      IObjectHeaderFooter header = ServiceProvider.GetRequiredService<IObjectHeaderFooterProvider>()
        .GetHeaderForObject(_settings.Session, _settings.wvObject);
      _children.Add(new HtmlScreenObjectHeader(header) { Settings = Settings });

      HtmlScreenNotificationBar notificationBar = new HtmlScreenNotificationBar { Settings = Settings };
      _children.Add(notificationBar);
      // A deleted object gets a warning that includes the class's localized display name.
      if (_settings.wvObject.ActiveStatus == ObjectStatus.Deleted) {
        notificationBar.AddNotificationItem(
          Meldanix.Localization.Strings.GetString("STR_UV_WV_OBJECT_DELETED_WARN", _settings.wvClass.DisplayNameLocalized),
          ObjectViewerNotificationType.Warning,
          false);
      }
    }
  }
}
