using Meldanix.Data.Legacy;
using Meldanix.Types.Emit;
using System.Xml.Serialization;

namespace Meldanix.Core.Applications.AgendaMinutes.Data
{
	/// <summary>
	/// This class represents a list of meeting item sponsor objects
	/// </summary>
	[ElementClass(ElementSerialization.Reflection)]
	public class SponsorList : DataObjectList<Sponsor>
	{
	}
}
