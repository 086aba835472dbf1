/*
 * Maps each V3 component to the HTML element that renders it, using the screen settings held from
 * construction. GetHtmlElement switches on the component's type. Attribute, button, filter and
 * folder components render through the view item passed with them, while the other types are cast
 * to their own interface and wrapped, some also getting the settings or the session's data source
 * name. Labels go through the nested LabelSettings, which either copies a label and resolves its
 * global style through the provider service, or is filled in directly by GetLabel.
 */
using Meldanix.Common;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.View_Items;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Solutions;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    class ComponentHtmlElementFactory
    {
        #region Constructor
        public ComponentHtmlElementFactory(IWorkViewScreenSettings settings)
        {
            // GetHtmlElement reads _settings.Session on every call, so rejecting null here stops a
            // later failure deep inside the switch.
            Guard.VerifyArgumentNotNull(settings, "Settings");
            _settings = settings;
        }
        #endregion

        #region Accessors
        private IWorkViewScreenSettings _settings;
        #endregion

        #region GetHtmlElement Code
        /// <summary>
        /// The element that renders a V3 component. Attribute, button, filter and folder components
        /// render through the view item of the same ID; without one, and for a type with no element,
        /// the answer is null and the component's subtree is skipped.
        /// </summary>
        public IHtmlElement GetHtmlElement(IComponent component, IViewItem viewItem)
        {
            Guard.VerifyArgumentNotNull(component, "component");
            // This is read before the switch for every type, so Session must be set even for
            // components such as separators that never use the name.
            string dataSourceName = _settings.Session.DataSourceName;
            switch (component.ComponentType)
            {
                case ComponentType.Attribute:
                    // Only these four types need the view item. For every other type the viewItem
                    // argument is ignored, even when it is not null.
                    return viewItem == null ? null : new HtmlViewItemAttribute(_settings, viewItem);
                case ComponentType.Button:
                    return viewItem == null ? null : new HtmlViewItemButton(_settings, viewItem);
                case ComponentType.Filter:
                    return viewItem == null ? null : new HtmlViewItemFilter(_settings, viewItem);
                case ComponentType.Folder:
                    return viewItem == null ? null : new HtmlViewItemFolder(_settings, viewItem);
                case ComponentType.Panel:
                    // Each cast assumes ComponentType matches the component's runtime interface. A
                    // mismatch throws InvalidCastException instead of returning null.
                    return new PanelComponent((IPanel)component);
                case ComponentType.Card:
                    return new CardComponent((ICard)component);
                case ComponentType.Label:
                    return new LabelComponent(new LabelSettings((ILabel)component, dataSourceName));
                case ComponentType.Image:
                    return new ImageComponent((IImage)component, dataSourceName);
                case ComponentType.Separator:
                    return new SeparatorComponent((ISeparator)component);
                case ComponentType.LineBreak:
                    return new LineBreakComponent((ILineBreak)component);
                case ComponentType.Hyperlink:
                    return new HyperlinkComponent(_settings, (IHyperlink)component);
                case ComponentType.IFrame:
                    return new IFrameComponent(_settings, (IIFrame)component);
                case ComponentType.Toolbar:
                    return new ToolbarComponent((IToolbar)component);
                case ComponentType.Table:
                    return new TableComponent((ITable)component);
                case ComponentType.TableRowCollection:
                    // Both collection types get the component as it is, with no cast, so any
                    // IComponent with this type is accepted.
                    return new TableRowCollectionComponent(component);
                case ComponentType.TableColumnCollection:
                    return new TableColumnCollectionComponent(component);
                case ComponentType.TableRow:
                    return new TableRowComponent((ITableRow)component);
                case ComponentType.TableColumn:
                    return new TableColumnComponent((ITableColumn)component);
                case ComponentType.TableCell:
                    return new TableCellComponent((ITableCell)component);
                case ComponentType.DataPresenter:
                    // A presenter over a filter lists its results with the list toolbar.
                    IDataPresenter dataPresenter = (IDataPresenter)component;
                    // Any data source type other than WVFilter, including an unset one, takes the
                    // general presenter.
                    return dataPresenter.DataSourceType == ComponentDataSourceType.WVFilter
                        ? new ListDataPresenterComponent(_settings, dataPresenter)
                        : new DataPresenterComponent(_settings, dataPresenter);
                case ComponentType.Document:
                    return new DocumentViewerComponent((IDocumentViewer)component);
                case ComponentType.Snippet:
                    return new SnippetComponent((ISnippet)component, dataSourceName);
                case ComponentType.ImageButton:
                    return new ImageButtonComponent(_settings, (IButton)component);
            }
            // Reached for any ComponentType with no case above, so the caller must treat null as
            // "render nothing".
            return null;
        }
        #endregion

        #region GetLabel Code
        #region LabelSettings Class
        /// <summary>
        /// Display settings handed to LabelComponent.
        /// </summary>
        internal class LabelSettings
        {
            /// <summary>
            /// This path starts Styles as an empty dictionary, but GetLabel's initializer then
            /// replaces it with whatever styles it was given, including null.
            /// </summary>
            public LabelSettings()
            {
                Styles = new Dictionary<string, string>();
            }

            /// <summary>
            /// This path also resolves the global label style. The parameterless constructor leaves
            /// GlobalAutoLabelStyle null.
            /// </summary>
            public LabelSettings(Solutions.ILabel label, string dataSourceName)
            {
                DisplayNameLocalized = label.DisplayNameLocalized;
                HelpTextLocalized = label.HelpTextLocalized;
                CSSClass = label.CSSClass;
                Styles = label.Styles;

                // Runs after the display fields are copied and depends only on dataSourceName, so
                // the order here does not change the result.
                CommonConstruction(dataSourceName);
            }

            private void CommonConstruction(string dataSourceName)
            {
                //check for any global label styles
                IGlobalStyle globalStyle = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IGlobalStyleProvider>().GetGlobalStyle(dataSourceName, GlobalStyleType.Label);

                // A style record with an empty Style string counts as no style and gets the
                // fallback class.
                if (globalStyle != null && !string.IsNullOrEmpty(globalStyle.Style))
                {
                    GlobalAutoLabelStyle = globalStyle.Style;
                }
                else
                {
                    // Used only when the data source defines no global Label style.
                    GlobalAutoLabelStyle = "dranerel_wv_label";
                }
            }

            public string DisplayNameLocalized { get; set; }
            public string HelpTextLocalized { get; set; }
            public string CSSClass { get; set; }
            public IReadOnlyDictionary<string, string> Styles { get; set; }
            public String GlobalAutoLabelStyle { get; set; }
        }
        #endregion

        /// <summary>
        /// The dataSourceName argument is not used here, so labels built this way carry no global
        /// label style.
        /// </summary>
        public LabelComponent GetLabel(string dataSourceName, string displayName, string helpText, string cssClass, IReadOnlyDictionary<string, string> styles)
        {
            // The initializer runs after the parameterless constructor, so these values overwrite
            // its empty Styles, and GlobalAutoLabelStyle stays null.
            return new LabelComponent(new LabelSettings()
            {
                DisplayNameLocalized = displayName,
                HelpTextLocalized = helpText,
                CSSClass = cssClass,
                Styles = styles
            });
        }
        #endregion
    }
}
