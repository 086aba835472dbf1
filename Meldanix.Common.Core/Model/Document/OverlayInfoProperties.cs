namespace Meldanix.Common.Core.Model.Document
{
    /// <summary>
    /// Whether a rendition has an overlay and whether the viewer may toggle it.
    /// </summary>
    public class OverlayInfoProperties : ModelBase
    {
        public OverlayInfoProperties()
        {
        }
        public OverlayInfoProperties(Meldanix.Types.Element e)
            : base(e)
        {
        }
        public bool HasOverlay
        {
            get { return GetValue<bool>("HasOverlay"); }
            set { SetValue("HasOverlay", value); }
        }
        public bool CanToggle
        {
            get { return GetValue<bool>("CanToggle"); }
            set { SetValue("CanToggle", value); }
        }
    }
}
