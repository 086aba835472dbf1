/*
 * Describes a view item for the viewer: its view ID, label and flags, in addition to the ID and
 * name from the base contract. ViewerViewItemAttribute adds the data address, data type, mask ID,
 * mask flags and live-update settings.
 */
using System;
using System.Xml.Serialization;

using Newtonsoft.Json;

using Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.DataContracts
{
	public class ViewerViewItem : DataContractWithIDAndName
	{
		public string ViewID {get; set;}
		public string Label { get; set; }
		public long Flags { get; set; }
	}

	public class ViewerViewItemAttribute : ViewerViewItem
	{
		public string DataAddress { get; set; }
		public long DataType { get; set; }
		public string MaskID { get; set; }
		public long MaskFlags { get; set; }
		
		public LiveUpdateField LiveUpdate { get; set; }
	}
}
