/*
 * Renders the screen's action toolbar as an empty div carrying the screenactionstoolbar data role
 * and the dranerel_wv_actiontoolbar class. Its PreRender fails if Settings is unset, though
 * nothing else here reads the settings.
 */
using System.Web.UI;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.Controls.HTML.Screen
{
    internal class HtmlScreenActionToolbar : HTMLElement
    {
        #region Properties

        private IWorkViewScreenSettings _settings;

        public IWorkViewScreenSettings Settings
        {
            protected get { return _settings; }
            set
            {
                if (_settings != value)
                    _settings = value;
            }
        }

        #endregion

        /// <summary>
        /// Creates a new HtmlScreenActionToolbar
        /// </summary>
        public HtmlScreenActionToolbar()
            : base("div")
        {
        }

        /// <summary>
        /// Adds no children, so the rendered div stays empty apart from its role and class.
        /// </summary>
        public override void PreRender()
        {
            Meldanix.Types.Guard.VerifyArgumentNotNull(Settings, "Settings");

            base.PreRender();

            _data.Add("role", "screenactionstoolbar");
            _class.Add("dranerel_wv_actiontoolbar");
        }

    }
}
