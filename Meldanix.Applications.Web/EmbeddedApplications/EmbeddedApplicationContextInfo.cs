namespace Meldanix.Applications.Web.EmbeddedApplications
{
    /// <summary>
    /// The EmbeddedApplicationContextInfo class determines application
    /// settings (such as the type of app and themeing information)
    /// </summary>
    public class EmbeddedApplicationContextInfo
    {
        public EmbeddedApplicationContextInfo(  )
        {
        }

        /// <summary>
        /// Not read by the code here; any consumer decides what values it accepts.
        /// </summary>
        public string AppType;

        /// <summary>
        /// Sets the theming settings that will be passed
        /// into the script dialogs created for a page
        /// </summary>
        public ThemeInfo ThemeInfo = new ThemeInfo();
    }

    /// <summary>
    /// Colors are passed on as strings without validation.
    /// </summary>
    public class ThemeInfo
    {
        public ThemeInfo()
        {
        }

        /// <summary>
        /// This primary color will be used in the transactional
        /// dialogs, the notification header bar, and the
        /// dialog manager
        /// </summary>
        public string PrimaryColor;

        /// <summary>
        /// A color used to adapt light themes to dark themes or
        /// vice versa. Light color schemes should use a dark font
        /// color and vice versus
        /// </summary>
        public string FontColor;
    }
}
