/*
 * Holds the one SoaAccessor instance that the service classes in this namespace use to create
 * their requests.
 */
using System.Web;
using static Meldanix.Applications.Web.MeldanixWebUtility;

namespace Meldanix.Controls.Web.GenericViewer.Models.Services
{
	internal static class Utilities
	{
		internal static SoaAccessor _soa = SoaAccessor.Instance;
	}
}
