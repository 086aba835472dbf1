/*
 * Typed list of EISMessageItemXPath objects, created empty through the base list constructor.
 */
namespace Meldanix.Integrations.EISWorkflowMessaging
{
	public class EISMessageItemXPathList : Meldanix.Data.Legacy.DataObjectList<EISMessageItemXPath>
	{
		public EISMessageItemXPathList() :
			 base()
		{
		}
	}
}
