using System;

namespace Meldanix.Core.Registration
{
	/// <summary>Class for registering cloud file download job listeners.</summary>
    internal class CloudFileDownloadJobListenerRegistrar : EventListenerRegistrar<ICloudFileDownloadJobListener>
    {
		/// <summary>Get the "friendly" name of the listener.</summary>
		internal override string Name { get { return "Cloud File Download Job Listener"; } }

		/// <summary>Constructor.</summary>
		internal CloudFileDownloadJobListenerRegistrar() { }

		/// <summary>Registers the ICloudFileDownloadJobListener specific event handler.</summary>
		/// <param name="dataSource">The data source name.</param>
		/// <param name="listener">The cloud file download job listener used to register the handler.</param>
		protected override void RegisterEventListener(String dataSource, ICloudFileDownloadJobListener listener)
		{
			// The handler is added to the BusinessProcess event manager for the given data source.
			EventManager.AddEventHandler(dataSource, listener.GetCloudFileDownloadJobEventHandler());
		}
	}
}
