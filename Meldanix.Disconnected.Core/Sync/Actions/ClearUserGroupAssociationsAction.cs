/*
 * Synchronization action that deletes every user-to-user-group link for one user ID and submits
 * the change, without touching the user or group records themselves.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Logging;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core.Sync.Actions
{
	public sealed class ClearUserGroupAssociationsAction : SynchronizationAction
	{
		public ClearUserGroupAssociationsAction()
			: base("ClearUserGroupAssociationsAction")
		{
		}

		/// <summary>
		/// Read and written through the base value store under "UserID", the same name listed in
		/// PropertyNames and set by Deserializer.
		/// </summary>
		public long UserID
		{
			get { return GetValue<long>("UserID"); }
			set { SetValue("UserID", value); }
		}

		internal override ReadOnlyCollection<string> PropertyNames
		{
			get { return new ReadOnlyCollection<string>(new[] { "UserID" }); }
		}

		protected override void ExecuteCore(OnBaseDataContext context)
		{
			var userInfoUserGroups = context.UserInfoUserGroups
				.Where(uga => uga.UserID == UserID);
			context.DeleteAll(userInfoUserGroups);
			context.SubmitChanges();
		}

		/// <summary>
		/// E.g. user 12 yields the type name followed by "|12".
		/// </summary>
		public override string GetHashString()
		{
			return (GetType()?.ToString() + "|" + UserID);
		}

		internal static readonly ElementDeserializer<ClearUserGroupAssociationsAction> Deserializer =
			ElementSerializerFactory
				.BuildDeserializer<ClearUserGroupAssociationsAction>()
				.SetProperty(nameof(UserID))
				.CreateDeserializer();
	}
}
