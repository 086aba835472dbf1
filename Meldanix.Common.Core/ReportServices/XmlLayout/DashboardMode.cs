/*
 * Declares the dashboard modes, of which Public is the sole one.
 */
namespace Meldanix.Common.Core.ReportServices.XmlLayout {
    public enum DashboardMode {
        /// <summary>
        /// Being zero, Public is the value of a default DashboardMode.
        /// </summary>
        Public = 0,
    }
}
