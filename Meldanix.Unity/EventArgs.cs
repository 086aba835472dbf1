using System;
using Meldanix.Unity.Event;
using Meldanix.Unity.WorkView;

namespace Meldanix.Unity {
	/// <summary>
	/// Contains the common information for events that that provide contextual information to the calling Unity Form event, such as the <see cref="Object">Unity Work object</see> being processed.
	/// </summary>
	/// <remarks> 
	/// <para>
	/// An instance of the BaseContextualEventArgs class is passed as a parameter to any delegate for the contextual <see cref="UnityFormControl"/>, <see cref="UnityFormProgram"/>, and <see cref="UnityFormRuleControl"/> events which signal a state change in <see cref="Object">Unity Work objects</see> that can contain Documents, such as <see cref="Meldanix.Unity.UnityFormControl.LaunchForm"/>.
	/// </para>
	/// <para>
	/// There are several properties added by this class that provide information about the state of the object being processed. Only one of these properties is populated per instance.
	/// </para>
	/// <para>
	/// This base class of BaseContextualEventArgs includes a <see cref="Document"/>, but extends the <see cref="DocumentEventArgs"/> class to provide <see cref="Folder">Folders</see>, and general <see cref="Object">Unity Work objects</see> as well.
	/// </para>
	/// </remarks>
	/// <returns>
	/// A new instance of the BaseContextualEventArgs class.
	/// </returns>
	public abstract class BaseContextualEventArgs : DocumentEventArgs
	{
		
		/// <summary>
		///  The Folder being processed.
		/// </summary>
		/// <remarks>
		/// Only one of the Folder or <see cref="Object">Unity Work object</see> properties will be populated in a BaseContextualEventArgs instance.
		/// </remarks>
		public Folder Folder {
			get;
		}

		/// <summary>
		///  The Unity Work object being processed.
		/// </summary>
		/// <remarks>
		/// Only one of the Folder or <see cref="Object">Unity Work object</see> properties will be populated in a BaseContextualEventArgs instance.
		/// </remarks>
		public WorkView.Object WorkViewObject {
			get;
		}

		/// <summary>
		/// Used when no document, folder or object is given; all three stay null.
		/// </summary>
		internal BaseContextualEventArgs() : base(null)
		{
		}

		internal BaseContextualEventArgs(Document document) : base(document)
		{
		}

		/// <summary>
		/// Each constructor fills at most one of Document, Folder and WorkViewObject, so at most
		/// one is non-null.
		/// </summary>
		internal BaseContextualEventArgs(Folder folder) : base(null)
		{
			this.Folder = folder;
		}

		internal BaseContextualEventArgs(WorkView.Object workViewObject) : base(null)
		{
			this.WorkViewObject = workViewObject;
		}
	}

	/// <summary>
	/// Contains the common information for events that process a collection of Batch Items (Documents), such as the disposition of a batch, or the processing of incoming Batch files.
	/// </summary>
	/// <remarks> 
	/// <para>
	/// An instance of the BatchEventArgs class is passed as a parameter to any delegate for <see cref="Application"/> events which signal a state change in a batch of Documents <see cref="Meldanix.Unity.Application.BatchDispositionFinished">finished batch disposition</see>, 
	/// <see cref="Application.ClientBatchPreProcessCompleted">begin client batch processing</see>, <see cref="Application.ClientBatchPreProcessCompletedForAllDatasources">begin client batch processing across all datasources</see>,
	/// <see cref="Application.ClientBatchStart">finish client batch processing</see>, <see cref="Application.ClientBatchStartForAllDatasources">finish client batch processing across all datasources</see>,
	/// <see cref="Application.ScanBatchPreProcessCompleted">begin incoming batch processing</see>, or <see cref="Application.ScanBatchPreProcessCompletedForAllDatasources">begin incoming batch processing across all datasources</see>.
	/// </para>
	/// <para>
	/// There are two properties added by this class to contain the calling <see cref="Meldanix.Unity.Event.PropertyBag"/> and the <see cref="StatusMessage"/>. Each of these properties is populated per instance.
	/// </para>
	/// </remarks>
	/// <returns>
	/// A new instance of the BatchEventArgs class.
	/// </returns>
	public class BatchEventArgs : EventArgs, IStatusMessageEventArgs
	{
		/// <summary>
		///  The one WorkView PropertyBag instance opened for the current session user.
		/// </summary>
		public PropertyBag PropertyBag { get; }
		/// <summary>
		/// The <see cref="StatusMessage"/> passed to the event can be set
		/// by the client event in order to return a specific message type.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		internal BatchEventArgs(PropertyBag propertyBag)
		{
			this.PropertyBag = propertyBag;
			// Starts with a fresh StatusMessage, so a handler can set it without checking for
			// null.
			this.StatusMessage = new StatusMessage();
		}
	}

	/// <summary>
	/// Contains the information relating to the batch processing events in the client extension softlets <see cref ="ClientBatchStart" /> event.
	/// </summary>
	/// <remarks> 
	/// <para>
	/// An instance of the ClientBatchEventArgs class is passed as a parameter to any delegate for <see cref="ClientBatchStart"/> event
	/// </para>
	/// <para>
	/// There are two properties added by this class to contain the calling <see cref="Meldanix.Unity.Event.PropertyBag"/> and the <see cref="StatusMessage"/>. Each of these properties is populated per instance.
	/// </para>
	/// </remarks>
	/// <returns>
	/// A new instance of the ClientBatchEventArgs class.
	/// </returns>
	public class ClientBatchEventArgs : BatchEventArgs
    {
        internal ClientBatchEventArgs(PropertyBag propertyBag) : base(propertyBag)
        {
        }
    }

	/// <summary>
	/// Contains the information relating to the processing events in the client extension softlets.
	/// </summary>
	/// <remarks> 
	/// <para>
	/// An instance of the ClientEventArgs class is passed as a parameter to any delegate for the client extension softlet events which signal a state change in Documents dragging into the display, <see cref="ClientEnvelope.BeginDisplayDocument"/>,
	/// for dragging Documents needed to display a Folder into the display, <see cref="ClientEnvelope.BeginDisplayFolder"/>, or for events prior to the processing of a Batch, <see cref="ClientEnvelope.BeginProcessBatch"/>.
	/// </para>
	/// <para>
	/// There is the optional <see cref="PropertyBag"/> that contains one <see cref="WorkView.PropertyBags">WorkView PropertyBags</see> instance opened for this event, plus the properties added by this class to contain the calling <see cref="Meldanix.Unity.Event.PropertyBag"/>, the current <see cref="BatchItemsRemaining"/>, and the <see cref="StatusMessage"/>.
	/// These properties are populated per instance, while only the <see cref="Document"/> property is populated in the drag Documents events.
	/// </para>
	/// </remarks>
	/// <returns>
	/// A new instance of the ClientEventArgs class.
	/// </returns>
	public sealed class ClientEventArgs : EventArgs, IStatusMessageEventArgs
	{
		/// <summary>
		///  The number of Documents remaining in the current Virtual Filing Cabinet in the client extension.
		/// </summary>
		public long BatchItemsRemaining { get; }
		/// <summary>
		/// The <see cref="Document"/> being processed.
		/// </summary>
		public Document Document { get; }
		/// <summary>
		///  The one WorkView PropertyBag instance opened for the current client user.
		/// </summary>
		public PropertyBag PropertyBag { get; }
		/// <summary>
		/// The <see cref="StatusMessage"/> passed to the event can be set
		/// by the client event in order to return a specific message type.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

		/// <summary>
		/// BatchItemsRemaining is stored as given.
		/// </summary>
		internal ClientEventArgs(Document document, PropertyBag propertyBag,
				long batchItemsRemaining)
		{
			this.Document = document;
			this.PropertyBag = propertyBag;
			this.BatchItemsRemaining = batchItemsRemaining;
			this.StatusMessage = new StatusMessage();
		}
	}
	/// <summary>
	/// Contains the information relating to the global events for client extension softlets.
	/// </summary>
	/// <remarks> 
	/// <para>
	/// An instance of the GlobalClientEventArgs class is passed as a parameter to any delegate for the global client extension softlet events which signal a state change in the filter panel displayed, <see cref="ClientEnvelope.FilterPanelDisplaying"/>,
	/// in a Filing cabinet in the sidebar opens <see cref="ClientEnvelope.FilingCabinetOpening"/>, or a Sidebar displays <see cref="ClientEnvelope.SidebarDisplaying"/>.
	/// </para>
	/// <para>
	/// There is the properties added by this class to populate the <see cref="StatusMessage"/>. This property is populated per instance.
	/// </para>
	/// </remarks>
	/// <returns>
	/// A new instance of the GlobalClientEventArgs class.
	/// </returns>
	public sealed class GlobalClientEventArgs : EventArgs, IStatusMessageEventArgs
    {
		/// <summary>
		/// The <see cref="StatusMessage"/> passed to the event can be set
		/// by the client event in order to return a specific message type.
		/// </summary>
		public StatusMessage StatusMessage { get; internal set; }

        internal GlobalClientEventArgs()
        {
            this.StatusMessage = new StatusMessage();
        }
    }
}
