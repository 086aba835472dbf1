/*
 * Root object for the stored hdrCollection XML, holding the list of response headers.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetMessageItemResponse
{
	[XmlType("hdrCollection")]
	public class HeaderInfoCollection
	{
		public HeaderInfoCollection()
		{
			// Created empty, so an instance with no headers has a list rather than null.
			this.Headers = new List<HeaderInfo>();
		}

		[XmlArray("headers")]
		[XmlArrayItem("hdr")]
		public List<HeaderInfo> Headers { get; set; }
	}
}
