using Meldanix.Common.Core.WorkView;
using Meldanix.Types;

namespace Meldanix.Common.Core.TaskDialog {
    /// <summary>
    /// Reads WorkView doctor progress from the element the server reports it in; the element carries
    /// the <see cref="WVDoctorProgressInfo"/> properties under their own names.
    /// </summary>
    public class WVDoctorProgressInfoSerialization {
        public static WVDoctorProgressInfo FromElement(Element element) {
            var info = new WVDoctorProgressInfo();
            if (element != null) {
                info.CurrentAction = element.GetRequestProperty("CurrentAction", (string)null);
                info.ProgressBarFraction = (int)element.GetRequestProperty("ProgressBarFraction", 0L);
            }
            return info;
        }
    }
}
