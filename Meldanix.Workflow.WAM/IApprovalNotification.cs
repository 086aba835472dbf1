using Meldanix.Workflow.Services;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval notification.
	/// </summary>
	public interface IApprovalNotification : ICoreObjectIndexedById
	{
		/// <summary>
		/// Gets a value indicating whether [is initial notification].
		/// </summary>
		/// <value>
		/// <c>true</c> if [is initial notification]; otherwise, <c>false</c>.
		/// </value>
		bool IsInitialNotification { get; }
		/// <summary>
		/// Gets the days interval.
		/// </summary>
		/// <value>
		/// The days interval.
		/// </value>
		long DaysInterval { get; }
		/// <summary>
		/// Sends the notification.
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="userID">The user identifier.</param>
		/// <param name="content">The content.</param>
		/// <param name="approvalQueue">The approval queue.</param>
		/// <param name="useSpecificAddress">if set to <c>true</c> [use specific address].</param>
		/// <param name="useUserAddress">if set to <c>true</c> [use user address].</param>
		/// <param name="senderAddress">The sender address.</param>
		void SendNotification(
			ISession session,
			long userID,
			IWorkItem content,
			IQueue approvalQueue,
			bool useSpecificAddress,
			bool useUserAddress,
			string senderAddress);
	}
}
