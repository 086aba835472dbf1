/*
 * Shared base for WorkView labels. It stores the session and label text and builds the field-label
 * class string that subclasses add in their PreRender. The global style is fetched through the
 * service provider on every GetAutoLabelStyle call, keyed by the session's data source name.
 * PreRender rejects a null session before anything else runs.
 */
using Meldanix.Common;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Labels
{
    public class HtmlWorkViewLabelBase : HTMLLabel
    {
        private Meldanix.ISession _session;

        #region Constructor
        public HtmlWorkViewLabelBase(Meldanix.ISession session, string labeltext)
        {
            _session = session;
            this.InnerText = labeltext;
        }
        #endregion

        #region Accessors
        public Meldanix.ISession Session
        {
            get { return _session; }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Builds the class list "dranerel_wv_field_label", then the optional extra classes, then any
        /// global field-label style. For example, "dranerel_wv_field_label ellipsis bold".
        /// </summary>
        protected string GetAutoLabelStyle()
        {
            // With an empty extra style the middle part is skipped, giving
            // "dranerel_wv_field_label" plus any global style.
            return GetAutoLabelStyle(string.Empty);
        }

        protected string GetAutoLabelStyle(string additionalStyle)
        {
            string autoLabelStyle = "dranerel_wv_field_label";

            if (!string.IsNullOrEmpty(additionalStyle))
            {
                autoLabelStyle = string.Format("{0} {1}", autoLabelStyle, additionalStyle);
            }


            // now lets check for any global label styles
            IGlobalStyle globalStyle = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IGlobalStyleProvider>().GetGlobalStyle(_session.DataSourceName, GlobalStyleType.FieldLabel);

            if (globalStyle != null && !string.IsNullOrEmpty(globalStyle.Style))
            {
                autoLabelStyle = string.Format("{0} {1}", autoLabelStyle, globalStyle.Style);
            }

            return autoLabelStyle;
        }
        #endregion

        #region PreRender
        public override void PreRender()
        {
            // This check runs before base.PreRender and before the subclass PreRender bodies that
            // call GetAutoLabelStyle, so a missing session fails here and not inside that lookup.
            Meldanix.Types.Guard.VerifyArgumentNotNull(Session, "Session");
            base.PreRender();
        }
        #endregion
    }
}
