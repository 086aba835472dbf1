using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	/// <summary>
	/// DataContract that holds throttle information. Used to communicate to the client all the items that should throttle their request
	/// </summary>
	public class LiveUpdate : DataContractBase
	{
		#region Properties

		/// <summary>
		/// The unique identifier for the WorkView screen on the client.
		/// Unity Client - Tab reference
		/// Web Client - window.name
		/// </summary>
		/// <value>
		/// The UUID.
		/// </value>
		public string UUID { get; set; }

		/// <summary>
		/// String value that represents the date the event was submitted. Expected format = 'yyyyMMddHHmmss'
		/// </summary>
		/// <value>
		/// The time stamp.
		/// </value>
		public string TimeStamp { get; set; }
		
		/// <summary>
		/// WorkView client screen identifier.
		/// </summary>
		/// <value>
		/// The screen identifier.
		/// </value>
		public string ScreenID { get; set; }

		/// <summary>
		/// The filter unique identifier which identifies the ViewItem from which the event originated
		/// </summary>
		public string FilterID { get; set; }

		/// <summary>
		/// WorkView class identifier for the update.
		/// </summary>
		/// <value>
		/// The class identifier.
		/// </value>
		public string ClassID { get; set; }

		/// <summary>
		/// WorkView object identifier of the object which is subject of the update.
		/// </summary>
		/// <value>
		/// The object identifier.
		/// </value>
		public string ObjectID { get; set; }

		/// <summary>
		/// The list of ClientEvent targets. Only used in the raise event scenario
		/// </summary>
		public IEnumerable<string> Targets { get; set; }

		/// <summary>
		/// WorkView ClientEvent
		/// </summary>
		/// <value>
		/// The event.
		/// </value>
		public Int64 Event { get; set; }

		/// <summary>
		/// Gets or sets the modified values in the case that the reason for the update is a refresh of data
		/// </summary>
		/// <value>
		/// The modified values.
		/// </value>
		public Dictionary<string, string> ModifiedValues { get; set; }

		#endregion
	}

	/// <summary>
	/// DataContract used to contain arguments used when work is to be performed against the server
	/// </summary>
	public class LiveUpdateResponse : LiveUpdate
	{
		#region Properties

		/// <summary>
		/// Gets or sets the title of dynamic head.
		/// </summary>
		/// <value>
		/// The title.
		/// </value>
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets the header of dynamic head.
		/// </summary>
		/// <value>
		/// The header.
		/// </value>
		public string Header { get; set; }

		/// <summary>
		/// Gets or sets the style of dynamic head.
		/// </summary>
		/// <value>
		/// The style.
		/// </value>
		public string Style { get; set; }

		/// <summary>
		/// The hash value corresponding to the dynamic header. Whenever the server returns data variable header is not NULL, the timestamp for the most recent node
		/// update for the class will also be returned. These node update values are stored along with the header data on the client to avoid unnecessary calls to
		/// the server. Dynamic Header - hash value of the stringified dynamic header object.
		/// </summary>
		public string HeaderHash { get; set; }

		#endregion
	}

	/// <summary>
	/// Field model for LiveUpdate configuration for WorkView.  Allows a sparse JSON
	/// representation with consistent defaults.
	/// </summary>
	public class LiveUpdateField : DataContractBase
	{
		#region Constructors

		// Initialize defaults for the model
		public LiveUpdateField()
		{
			// Most fields want to be enabled, but since this is a field model,
			// the logic for this lives here and not in a _modelController
			IsEnabled = true;

			// Not sourced from anywhere by default
			Sources = new List<string>();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Flag to turn updates on or off for this field by default
		/// </summary>
		public bool IsEnabled { get; set; }

		/// <summary>
		/// The sources that update this field
		/// </summary>
		public List<string> Sources { get; set; }

		#endregion
	}
}
