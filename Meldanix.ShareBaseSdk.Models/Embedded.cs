/*
 * Holds the folders and documents nested in a response; the parameterless constructor starts both
 * lists empty, while the JSON constructor keeps whatever lists it is given, null included.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
	public class Embedded : IEmbedded
	{
		public List<IShareBaseFolder> Folders { get; }

		public List<IShareBaseDocument> Documents { get; }

		public Embedded()
		{
			Folders = new List<IShareBaseFolder>();
			Documents = new List<IShareBaseDocument>();
		}

		[JsonConstructor]
		public Embedded(List<IShareBaseFolder> folders, List<IShareBaseDocument> documents)
		{
			Folders = folders;
			Documents = documents;
		}
	}
}
