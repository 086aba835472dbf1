using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// A text overlay stamped on packet pages. The values are kept in the backing element under
    /// the amtextoverlay column names, as the overlay list queries return them.
    /// </summary>
    public class TextOverlay : AmModelBase {
        public override string TableName {
            get { return "amtextoverlay"; }
        }
        public string FontName {
            get { return BackingElement.GetRequestProperty("fontname", string.Empty); }
            set { BackingElement.SetProperty("fontname", value); }
        }
        public string Text {
            get { return BackingElement.GetRequestProperty("overlaytext", string.Empty); }
            set { BackingElement.SetProperty("overlaytext", value); }
        }
        public bool Selected {
            get { return BackingElement.GetRequestProperty("Selected", false); }
            set { BackingElement.SetProperty("Selected", value); }
        }
        public long OverlayType {
            get { return GetLong("overlaytype"); }
        }
        public long AnchorPoint {
            get { return GetLong("anchorpoint"); }
        }
        public long XOffset {
            get { return GetLong("xoffset"); }
        }
        public long YOffset {
            get { return GetLong("yoffset"); }
        }
        public long MaxWidth {
            get { return GetLong("maxwidth"); }
        }
        public long FontSize {
            get { return GetLong("fontsize"); }
        }
        public long FontColor {
            get { return GetLong("fontcolor"); }
        }
        /// <summary>Percent: 100 is fully opaque.</summary>
        public long Opacity {
            get { return GetLong("fontopacity"); }
        }
        public long Rotation {
            get { return GetLong("fontrotation"); }
        }
        /// <summary>Percent: 100 is the natural size.</summary>
        public long Scale {
            get { return GetLong("scale"); }
        }

        /// <summary>The tags in the overlay's text that the pattern matches, each once, in order.</summary>
        public IEnumerable<string> GetTagsThatMatch(string pattern) {
            return Regex.Matches(Text ?? string.Empty, pattern).Cast<Match>().Select(m => m.Value).Distinct();
        }

        private long GetLong(string column) {
            return BackingElement.GetRequestProperty(column, 0L);
        }
    }
}
