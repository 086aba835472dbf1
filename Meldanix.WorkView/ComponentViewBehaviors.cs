namespace Meldanix.WorkView
{
    /// <summary>
    /// Behaviors available for view component.
    /// </summary>
    public enum ComponentViewBehaviors : long
    {
        /// <summary>
        /// Initial responsive mobile behaviors signaling that we intend on rendering the view as
        /// a responsive screen. When going back to the parent, if we are rendering as a modal we
        /// want to go back to the task list screen.
        /// </summary>
        None = 0,

        /// <summary>
        /// Responsive behavior that tells the sidebar to render components in a drop-down menu and also changes
        /// the interaction to show the screens in a modal format outside of the current modal instead of
        /// navigating to a completely new screen when going to a child screen.
        /// </summary>
        Default = 0x1,
        // The names 120's configuration items give these values.
        ViewOnDefaultScreen = Default,
    }
}
