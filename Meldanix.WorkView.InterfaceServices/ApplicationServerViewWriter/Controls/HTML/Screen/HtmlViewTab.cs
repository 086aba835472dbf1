/*
 * Renders one view as a jQuery UI-style tab list item holding a link, an icon image and the view
 * name. PreRender picks a keyboard shortcut for the view and writes the data, accesskey and link
 * attributes. It also flags the tab when any attribute item of the view is required. Shortcut keys
 * live in a static per-screen dictionary shared by every tab instance and guarded by one lock, and
 * nothing here removes an entry. Setting IsSelected swaps the active and default classes. When the
 * tab sits in an HtmlScreenTabs, it also deselects the sibling tabs.
 */
using Meldanix.Common.Core;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
    internal class HtmlViewTab : HTMLElement
    {
        /// <summary>
        /// Maps screen ID to a map of view ID to assigned key. When a screen is first seen, the
        /// negative IDs -4 to -1 are seeded with keys that views then cannot win in the searches.
        /// </summary>
        private static Dictionary<long, Dictionary<long, string>> _viewShortCutKeys = new Dictionary<long, Dictionary<long, string>>();
        private static object _viewShortCutKeySyncLock = new object();
        private string _classDisplayName;
        private IScreen _screen;
        private IView _view;
        private Boolean _isSelected;

        /// <summary>
        /// View is assigned before IsSelected because the IsSelected setter runs
        /// OnIsSelectedChanged, which sets the initial classes and can compare View.ID.
        /// </summary>
        public HtmlViewTab(Meldanix.ISession session, IScreen screen, IView view,
            String classDisplayName, Boolean isSelected = false)
            : base("li")
        {
            Session = session;
            View = view;
            IsSelected = isSelected;
            _classDisplayName = classDisplayName;
            _screen = screen;
        }

        #region Accessors
        public Meldanix.ISession Session { get; set; }

        public IView View
        {
            get { return _view; }
            set { _view = value; }
        }

        public Boolean IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnIsSelectedChanged();
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Resolves the key in a fixed order and stops at the first hit. First comes a key already
        /// stored for this view, then the character after the first '&amp;' that is not followed by
        /// a space. Next is the first non-space character of the name not yet used on the screen,
        /// then the digits 1 to 9 and 0. Example: for class "Orders" the seeded keys are O, F, J
        /// and 1. "&amp;Details" gets "D", while "Files" skips F and takes "I".
        /// </summary>
        private String getViewShortcutKey()
        {
            String key = String.Empty;
            Int32 ampIndex = -1;

            lock (_viewShortCutKeySyncLock)
            {
                // On a screen's first visit only the seed keys are added, and the view still goes
                // through the searches below. _classDisplayName must be non-empty, or Substring
                // throws ArgumentOutOfRangeException.
                if (!_viewShortCutKeys.ContainsKey(_screen.ID))
                {
                    if (!_viewShortCutKeys.ContainsKey(_screen.ID))
                    {
                        _viewShortCutKeys.Add(_screen.ID, new Dictionary<long, String>()
                            {
                                {-4, _classDisplayName.Substring(0, 1).ToUpperInvariant()},
                                {-3, "F"},
                                {-2, "J"},
                                {-1, "1"}
                            });
                    }
                }
                else
                {
                    Dictionary<long, String> ids = _viewShortCutKeys[_screen.ID];
                    if (ids.ContainsKey(View.ID))
                    {
                        key = ids[View.ID];
                    }
                }

                // An '&' marker wins even when its letter is already used: the duplicate is only
                // logged and the key is still stored for this view.
                if (StringUtils.IsNullOrEmpty(key) &&
                    View.DisplayNameLocalized.Contains('&'))
                {
                    Char[] chars = View.DisplayNameLocalized.ToCharArray();

                    for (Int32 charIndex = 0; charIndex < chars.Length; charIndex++)
                    {
                        if (chars[charIndex] == '&' &&
                            chars.Length > charIndex + 1 &&
                            chars[charIndex + 1] != ' ')
                        {
                            ampIndex = charIndex;
                            key = chars[charIndex + 1].ToString().ToUpperInvariant();

                            if (_viewShortCutKeys[_screen.ID].Where(x => x.Value.Equals(key)).Count() > 0)
                            {
                                ErrorViewerWriter.WriteMessage("Duplicate view keyboard shortcut key assigned");
                            }

                            _viewShortCutKeys[_screen.ID].Add(View.ID, key);
                            break;
                        }
                    }
                }

                #region String Searching
                // Matching is case-insensitive through upper-casing. A name whose only '&' is
                // followed by a space, or ends the name, reaches this search, where '&' itself
                // counts as a candidate.
                if (StringUtils.IsNullOrEmpty(key))
                {
                    foreach (Char c in View.DisplayNameLocalized)
                    {
                        if (c != ' ')
                        {
                            String uppercaseKey = c.ToString().ToUpperInvariant();

                            if (_viewShortCutKeys[_screen.ID].Where(x => x.Value.Equals(uppercaseKey)).Count() == 0)
                            {
                                key = uppercaseKey;
                                _viewShortCutKeys[_screen.ID].Add(View.ID, key);
                                break;
                            }
                        }
                    }
                }
                #endregion

                #region Number Searching
                if (StringUtils.IsNullOrEmpty(key))
                {
                    // Tries "1" to "9", then "0" for i = 10. Since "1" is seeded for every screen,
                    // it is never picked here. If all ten are taken, the key stays empty and
                    // nothing is stored, so a later render searches again.
                    for (Int32 i = 1; i <= 10; i++)
                    {
                        String charInt = i.ToString();
                        if (i == 10)
                        {
                            charInt = "0";
                        }

                        if (_viewShortCutKeys[_screen.ID].Where(x => x.Value.Equals(charInt)).Count() == 0)
                        {
                            key = charInt;
                            _viewShortCutKeys[_screen.ID].Add(View.ID, charInt);

                            break;
                        }
                    }
                }
                #endregion
            }

            // Only the call that found the '&' strips it, outside the lock. Example: "&Details"
            // becomes "Details", which PreRender shows whenever
            // DisplayNameLocalizedShortCutRemoved is set.
            if (ampIndex > -1)
            {
                View.DisplayNameLocalizedShortCutRemoved = View.DisplayNameLocalized.Remove(ampIndex, 1);
            }

            return key;
        }

        private String getViewIconURL()
        {
            String iconURL = String.Empty;

            return iconURL;
        }

        /// <summary>
        /// Selecting a tab sets IsSelected to false on every other tab in the parent's tab list,
        /// compared by View.ID. Those setters rerun this method with false, so the recursion goes
        /// only one level deep.
        /// </summary>
        private void OnIsSelectedChanged()
        {
            if (IsSelected)
            {
                if (Parent != null && Parent is HtmlScreenTabs)
                {
                    // The exact type comparison leaves out any subclass of HtmlViewTab.
                    foreach (HtmlViewTab tab in (Parent as HtmlScreenTabs).TabsElement.Children.Where(x => x.GetType() == typeof(HtmlViewTab)))
                    {
                        if (tab.View.ID != View.ID)
                        {
                            tab.IsSelected = false;
                        }
                    }
                }

                this._class.Remove("ui-state-default");
                this._class.Add("ui-state-active");
                this._class.Add("ui-front");
            }
            else
            {
                this._class.Remove("ui-state-active");
                this._class.Remove("ui-front");
                this._class.Add("ui-state-default");
            }
        }
        #endregion

        public override void PreRender()
        {
            // Both are checked before base.PreRender, because the shortcut search and the
            // attributes below dereference View, and the required-items lookup uses Session.
            Guard.VerifyArgumentNotNull(Session, "Session");
            Guard.VerifyArgumentNotNull(View, "View");

            base.PreRender();

            String viewShortCutKey = getViewShortcutKey();
            String displayName = View.DisplayNameLocalizedShortCutRemoved != null ? View.DisplayNameLocalizedShortCutRemoved : View.DisplayNameLocalized;

            this._data.Add("role", "viewtab");
            this._data.Add("screenid", this._screen.ID.ToString());
            this._data.Add("viewid", View.ID.ToString());
            // Only redirected views carry the ID of the view they were redirected from.
            if(View.IsRedirection)
            {
                this._data.Add("redirectedviewid", View.RedirectedFromId.ToString());
            }
            this._class.Add("ui-corner-top");
            // The li is removed from the tab order with -1 and the inner link gets tabIndex 0, so
            // keyboard focus lands on the link.
            this._attributes.Add("tabIndex", "-1", false);
            this._data.Add("shortcut", viewShortCutKey);
            // The same key goes into both the data entry and the accesskey attribute.
            this._attributes.Add("accesskey", viewShortCutKey, false);
            this._data.Add("title", displayName);

            HTMLElement aLinkElement = new HTMLElement("a");
            aLinkElement.Attributes.Add("href", String.Format("#{0}", View.ID.ToString()), false);
            // An empty or null help text gives an empty title.
            aLinkElement.Attributes.Add("title", HttpUtility.HtmlAttributeEncode(StringUtils.IsNotNullOrEmpty(View.HelpText) ? View.HelpText : String.Empty), false);
            aLinkElement.Attributes.Add("tabIndex", "0", false);
            aLinkElement.Draggable = false;
            this._children.Add(aLinkElement);

            string viewIconURL = getViewIconURL();
            HTMLImg image = new HTMLImg();
            if (StringUtils.IsNotNullOrEmpty(viewIconURL))
            {
                image.Source = new Uri(viewIconURL);
            }
            image.Alt = displayName;

            // getViewIconURL returns an empty string, so no Source is set and the image is hidden
            // with display:none, keeping only its alt text.
            if (StringUtils.IsNullOrEmpty(viewIconURL))
            {
                image.Styles.Add("display", "none");
            }
            aLinkElement.Children.Add(image);

            HTMLElement span = new HTMLElement("span");
            span.InnerHTML = HttpUtility.HtmlEncode(displayName);
            aLinkElement.Children.Add(span);

            // Only attribute items flagged IsRequired count. The result is written as lowercase
            // "true" or "false" and, when true, marks the name span with the "required" class.
            var isAnyViewItemRequired = ServiceProvider.GetRequiredService<IComponentManager>()
                .GetViewItemsForView(Session, View)
                .Any(x => x.Type == ItemType.Attribute && ((IViewItemAttribute)x).IsRequired);

            this.Data.Add("hasrequiredattrs", isAnyViewItemRequired.ToString().ToLowerInvariant());

            if (isAnyViewItemRequired)
            {
                span.Class.Add("required");
            }
        }
    }
}
