namespace Meldanix.Core.Registration
{
    /// <summary>
    /// Registers the same workflow folder listener under each product that uses it. With two of
    /// these products licensed, the listener is created twice; the event manager keeps its handler
    /// once for the data source.
    /// </summary>
    class FolderEventListenerRegistrar : EventListenerRegistrar<IFolderListener>
    {
        public FolderEventListenerRegistrar()
        {
            // Every entry is required, so if a licensed product's folder listener cannot load,
            // registration of the data source stops.
            AddListener(Meldanix.ProductType.Records, false, FolderListenerName.Workflow);
            AddListener(Meldanix.ProductType.PatientChart, false, FolderListenerName.Workflow);
            AddListener(Meldanix.ProductType.OLWA, false, FolderListenerName.Workflow);
            AddListener(Meldanix.ProductType.OLPI, false, FolderListenerName.Workflow);
	        AddListener(Meldanix.ProductType.WorkView, false, FolderListenerName.Workflow);
            AddListener(Meldanix.ProductType.ROI, false, FolderListenerName.Workflow);
            AddListener(Meldanix.ProductType.PlanReview, false, FolderListenerName.Workflow);
            AddListener(Meldanix.ProductType.OLWC, false, FolderListenerName.Workflow);
            AddListener(Meldanix.ProductType.DocumentPackets, false, FolderListenerName.Workflow);
        }

        internal override string Name
        {
            get { return "Folder Listeners"; }
        }

        protected override void RegisterEventListener(string dataSource, IFolderListener listener)
        {
            EventManager.AddEventHandler(dataSource, listener.GetFolderEventHandler());
        }
    }
}
