using Meldanix.Workflow.Shared.WAM;

namespace Meldanix.Workflow.WAM
{
	/// <summary>
	/// An object representing an approval user or role.
	/// </summary>
	public interface IApprovalUser
	{
		/// <summary>
		/// The type of the work item approval user or role object.
		/// API client code can use this value to know which value
		/// should be used in the ID property of this object.
		/// </summary>
		ApprovalUserType UserType { get; }
		/// <summary>
		/// The user or role object identifier. This object identifier
		/// can be used to retrieve either an IUserInfo (UserType of User) or
		/// IRole (UserType of Role) object to use in identifying the user
		/// who is assigned to approve the document or invalid approvers.
		/// </summary>
		long UserID { get; }
		/// <summary>
		/// The name of the user or role. This name can be displayed to
		/// end users in any applicable user interface controls, or may
		/// be empty if the UserType has been set to a denied user type.
		/// </summary>
		string Name { get; }
	}
}
