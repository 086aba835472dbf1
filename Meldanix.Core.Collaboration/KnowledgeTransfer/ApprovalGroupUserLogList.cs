namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
	/// <summary>
	/// Summary description for ApprovalGroupUserLogList.
	/// </summary>
	public class ApprovalGroupUserLogList: Meldanix.Data.Legacy.DataObjectList<ApprovalGroupUserLog>
	{
		public ApprovalGroupUserLogList()
		{
		}
	}
}
