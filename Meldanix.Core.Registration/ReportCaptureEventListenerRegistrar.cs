/*
 * Registers the release-of-information report capture listener for data sources licensed for ROI
 * and attaches the handler it returns to the event manager. The entry is required, so an ROI
 * license with a listener that will not load makes Register throw.
 */
namespace Meldanix.Core.Registration
{
    class ReportCaptureEventListenerRegistrar : EventListenerRegistrar<IReportCaptureListener>
    {
        public ReportCaptureEventListenerRegistrar()
        {
            // ROI is the only product supported yet...
            AddListener(Meldanix.ProductType.ROI, false, ReportCaptureListenerName.ReleaseOfInformation);
        }

        protected override void RegisterEventListener(string dataSource, IReportCaptureListener listener)
        {
            EventManager.AddEventHandler(dataSource, listener.GetReportCaptureEventHandler());
        }

        internal override string Name
        {
            get { return "Report Capture Listeners"; }
        }
    }
}
