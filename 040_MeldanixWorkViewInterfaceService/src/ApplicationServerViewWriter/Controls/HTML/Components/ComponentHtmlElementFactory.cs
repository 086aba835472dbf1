using Meldanix.Common;
using Meldanix.WorkView.Providers;
using System;
using System.Collections.Generic;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Components
{
    class ComponentHtmlElementFactory
    {
        #region Constructor
        public ComponentHtmlElementFactory(IWorkViewScreenSettings settings)
        {
            Guard.VerifyArgumentNotNull(settings, "Settings");
            _settings = settings;
        }
        #endregion

        #region Accessors
        private IWorkViewScreenSettings _settings;
        #endregion

        #region GetLabel Code
        #region LabelSettings Class
        /// <summary>
        /// Display settings handed to LabelComponent.
        /// </summary>
        internal class LabelSettings
        {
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

                CommonConstruction(dataSourceName);
            }

            private void CommonConstruction(string dataSourceName)
            {
                //check for any global label styles
                IGlobalStyle globalStyle = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.WorkView.Providers.IGlobalStyleProvider>().GetGlobalStyle(dataSourceName, GlobalStyleType.Label);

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
