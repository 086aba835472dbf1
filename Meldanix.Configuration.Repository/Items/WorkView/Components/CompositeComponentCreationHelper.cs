/*
 * Builds settings trees for two composite WorkView sections and turns them into panel components.
 * A static factory fills a top-level panel settings object with child settings (table, label,
 * image, separator, panel) and stores it on the instance. CreateComponentAsync later passes that
 * object to WVPanelComponent.CreateAsync, and the explicit IComponentCreator form returns the same
 * panel as WVComponentBase. The headered variant puts a one-row header table over a
 * caller-supplied body table; the labeled variant stacks a label, a separator and a content panel.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.WorkView;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.WorkView.Components
{
    public static class CompositeComponentCreationHelper
    {
        /// <summary>
        /// Holds a headered section: a panel whose content is a header table followed by the body
        /// table. The constructor is private, so instances come from
        /// GetDefaultCreationSettingsAsync.
        /// </summary>
        public class HeaderedSectionCreationSettings : IComponentCreator
        {
            public WVPanelComponent.PanelCreationSettings TopLevelComponent { get; protected set; }

            public WVTableComponent.TableColumnCreationSettings BodyTableSettings { get; protected set; }

            private HeaderedSectionCreationSettings()
            { }

            /// <summary>
            /// The header has one column, plus one for an image and one for a collapse arrow. The
            /// image takes cell 0, the arrow the last cell, and the label the cell just before the
            /// arrow, or the last cell. The caller's bodyTableSettings has its CSSClass rewritten
            /// and becomes the panel's body.
            /// </summary>
            public static async Task<HeaderedSectionCreationSettings> GetDefaultCreationSettingsAsync(string labelText, 
                WVTableComponent.TableCreationSettings bodyTableSettings, 
                WVResource.ResourceCreationSettings imageResourceSettings = null, 
                CancellationToken cancellation = default,
                bool isCollapsible = false,
                bool isCollapsed = false)
            {
                HeaderedSectionCreationSettings sectionSettings = new HeaderedSectionCreationSettings();

                bool hasImageSettings = imageResourceSettings != null;
                // Example: with an image and isCollapsible the count is 3, giving image in cell 0,
                // label in cell 1 and arrow in cell 2. With neither, the count is 1 and the label
                // takes cell 0.
                int headerTableColumnCount = 1;
                if (hasImageSettings)
                    ++headerTableColumnCount;

                if (isCollapsible)
                    ++headerTableColumnCount;


                WVPanelComponent.PanelCreationSettings mainContainerSettings = await WVPanelComponent.PanelCreationSettings.GetDefaultCreationSettingsAsync(cancellation)
                    .ConfigureAwait(false);

                // Asks for 1 row and headerTableColumnCount columns; the Rows[0].Cells indexing
                // below relies on that shape.
                WVTableComponent.TableCreationSettings headerTableCreationSettings = await WVTableComponent.TableCreationSettings.
                    GetDefaultCreationSettingsAsync(1, headerTableColumnCount).ConfigureAwait(false);
                // Assignment replaces any class from the defaults; the collapsible branch later
                // appends to this value with leading spaces.
                headerTableCreationSettings.CSSClass = "dranerel_wv_headered_container_header";

                if (hasImageSettings)
                {
                    WVImageComponent.ImageCreationSettings imageSettings = await WVImageComponent.ImageCreationSettings.GetDefaultCreationSettingsAsync(imageResourceSettings, cancellation).ConfigureAwait(false);
                    headerTableCreationSettings.Rows[0].Cells[0].Content.Add(imageSettings);
                }

                // A null, empty or whitespace label adds nothing and leaves its cell empty.
                if (!string.IsNullOrWhiteSpace(labelText))
                {
                    WVLabelComponent.LabelCreationSettings labelSettings = await WVLabelComponent.LabelCreationSettings.GetDefaultCreationSettingsAsync(cancellation).ConfigureAwait(false);
                    labelSettings.LabelText = labelText;
                    headerTableCreationSettings.Rows[0].Cells[headerTableColumnCount- (isCollapsible?2:1)].Content.Add(labelSettings);
                }

                if (isCollapsible)
                {
                    WVLabelComponent.LabelCreationSettings arrowComponentSettings = await WVLabelComponent.LabelCreationSettings.GetDefaultCreationSettingsAsync(cancellation).ConfigureAwait(false);
                    arrowComponentSettings.LabelText = "";
                    arrowComponentSettings.CSSClass = "dranerel_wv_headered_container_header_arrow";

                    string arrowClasses = "dranerel_wv_headered_container_content dranerel_wv_headered_container_content_collapse";
                    // The body's existing CSSClass goes to WorkViewUtilities.EnsureStringIsPresent
                    // with the content and collapse classes and a space separator, and the result
                    // replaces it.
                    bodyTableSettings.CSSClass = WorkViewUtilities.EnsureStringIsPresent(arrowClasses, bodyTableSettings.CSSClass, " ");

                    // A collapsed start adds marker classes to the arrow, the body and the header
                    // together, each with a leading space so the existing classes stay.
                    if (isCollapsed)
                    {
                        arrowComponentSettings.CSSClass += " dranerel_wv_headered_container_header_arrow_collapse";
                        bodyTableSettings.CSSClass += " dranerel_wv_headered_container_content_hidden";
                        headerTableCreationSettings.CSSClass += " dranerel_wv_headered_container_collapse_collapsed";
                    }

                    headerTableCreationSettings.Rows[0].Cells[headerTableColumnCount-1].Content.Add(arrowComponentSettings);
                    headerTableCreationSettings.Rows[0].Cells[headerTableColumnCount - 1].StyleName2Values.Add("text-align", "right");

                    // Every collapsible header gets this class, added after any collapsed marker.
                    // A non-collapsible header keeps only its base class.
                    headerTableCreationSettings.CSSClass += " dranerel_wv_headered_container_collapse";
                }
                else
                {
                    bodyTableSettings.CSSClass = WorkViewUtilities.EnsureStringIsPresent("dranerel_wv_headered_container_content", bodyTableSettings.CSSClass, " ");
                }

                mainContainerSettings.CSSClass = "dranerel_wv_headered_container";
                mainContainerSettings.Content.Add(headerTableCreationSettings);
                mainContainerSettings.Content.Add(bodyTableSettings);

                sectionSettings.TopLevelComponent = mainContainerSettings;

                return sectionSettings;
            }

            /// <summary>
            /// Passes the panel settings the factory stored in TopLevelComponent, with the header
            /// and body nested inside, to WVPanelComponent.CreateAsync.
            /// </summary>
            public Task<WVPanelComponent> CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
            {
                return WVPanelComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, TopLevelComponent, cancellation);
            }

            public static Meldanix.WorkView.ComponentType TopLevelComponentType = WVPanelComponent.PanelCreationSettings.TopLevelComponentType;

            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation)
            {
                return await this.CreateComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation)
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Holds a labeled section: a panel with a label, a separator and a content panel, in that
        /// order. The constructor is private, so instances come from the static factory.
        /// </summary>
        public class LabeledSectionCreationSettings : IComponentCreator
        {
            public WVPanelComponent.PanelCreationSettings TopLevelComponent { get; private set; }

            public WVTableComponent.TableColumnCreationSettings BodyTableSettings { get; private set; }

            private LabeledSectionCreationSettings()
            { }

            /// <summary>
            /// labelText is assigned as given, without the null or whitespace check the headered
            /// variant applies. The outer panel gets the class dranerel_wv_labeled_section.
            /// </summary>
            public static async Task<LabeledSectionCreationSettings> GetDefaultCreationSettingsAsync(string labelText, CancellationToken cancellation = default)
            {
                LabeledSectionCreationSettings sectionSettings = new LabeledSectionCreationSettings();

                WVLabelComponent.LabelCreationSettings labelSettings = await WVLabelComponent.LabelCreationSettings.GetDefaultCreationSettingsAsync(cancellation)
                    .ConfigureAwait(false);
                labelSettings.LabelText = labelText;

                WVSeparatorComponent.SeparatorCreationSettings separatorCreationSettings = await WVSeparatorComponent.SeparatorCreationSettings.GetDefaultCreationSettingsAsync(cancellation)
                    .ConfigureAwait(false);

                WVPanelComponent.PanelCreationSettings contentContainerSettings = await WVPanelComponent.PanelCreationSettings.GetDefaultCreationSettingsAsync(cancellation)
                    .ConfigureAwait(false);
                // Only the inner content panel loses its default height style; the outer panel
                // keeps its defaults.
                if (contentContainerSettings.StyleName2Values.ContainsKey("height"))
                    contentContainerSettings.StyleName2Values.Remove("height");

                WVPanelComponent.PanelCreationSettings mainContainerSettings = await WVPanelComponent.PanelCreationSettings.GetDefaultCreationSettingsAsync(cancellation)
                    .ConfigureAwait(false);
                mainContainerSettings.CSSClass = "dranerel_wv_labeled_section";

                mainContainerSettings.Content.Add(labelSettings);
                mainContainerSettings.Content.Add(separatorCreationSettings);
                mainContainerSettings.Content.Add(contentContainerSettings);

                sectionSettings.TopLevelComponent = mainContainerSettings;

                return sectionSettings;
            }

            public Task<WVPanelComponent> CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation = default)
            {
                return WVPanelComponent.CreateAsync(repository, parentComponent, primaryComponentID, componentGuid, TopLevelComponent, cancellation);
            }

            public static Meldanix.WorkView.ComponentType TopLevelComponentType = WVPanelComponent.PanelCreationSettings.TopLevelComponentType;

            async Task<WVComponentBase> IComponentCreator.CreateComponentAsync(Repository repository, WVComponentBase parentComponent, ItemID primaryComponentID, Guid componentGuid, CancellationToken cancellation)
            {
                return await this.CreateComponentAsync(repository, parentComponent, primaryComponentID, componentGuid, cancellation)
                    .ConfigureAwait(false);
            }
        }
    }
}
