/*
 * Describes one action offered to the client: its ID, queue ID, name, description, image IDs,
 * command text, type, a RequiresSave flag and the views it is hidden on. ActionList is a list
 * contract of these actions.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;

using Newtonsoft.Json;

using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;
using Meldanix.WorkView.InterfaceServices;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	public class WorkViewAction : DataContractBase
	{
		public string ID { get; set; }

		public string QueueID { get; set; }

		public string Name { get; set; }

		public string Description { get; set; }

		public string SmallImageID { get; set; }

		public string LargeImageID { get; set; }

		public string CommandText { get; set; }

		public string Type { get; set; }

		public bool RequiresSave { get; set; }

		public List<string> HiddenViews { get; set; }

		public WorkViewAction()
		{
			// HiddenViews starts as an empty list, so callers can add to it without a null check.
			HiddenViews = new List<string>();
		}
	}
		
	public class ActionList : DataContractList<WorkViewAction>
	{
		public ActionList() : base() { }
	}
}
