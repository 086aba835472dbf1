using System;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using FenteLor;
using Meldanix.Core.TestsAndSurveys;
using Meldanix.Common.Forms.Themes;
using Meldanix.Core.Collaboration.KnowledgeTransfer.Notifications;
using Meldanix.Core.Topaz;
using Meldanix.Data.Legacy.Extensions;

namespace Meldanix.Core.DataAccessAdapter
{
	/// <summary>
	/// Wrapper class used to wrap static method of Meldanix.Core.UserInfo so that
	/// the methods can be mocked.
	/// </summary>
	public class UserInfoWrapper
	{
		/// <summary>
		/// Virtual so a test double can replace the static lookup; the call is passed straight
		/// through.
		/// </summary>
		public virtual UserInfo FromID(Session session, long id) => UserInfo.FromID(session, id);
	}

	/// <summary>
	/// Wrapper class used to wrap static method of CachedUserInfoProvider so that
	/// the methods can be mocked.
	/// </summary>
	public class UserInfoProviderCache
	{
		/// <summary>
		/// Returns only the ActiveUsers list from the cached provider, not the whole cache entry.
		/// </summary>
		public virtual UserInfoList GetCachedUserInfo(String datasourcename) => CachedUserInfoProvider.GetCachedUserInfo(datasourcename).ActiveUsers;
	}

	/// <summary>
	/// Wrapper class used to wrap static method of Meldanix.Core.TestsAndSurveys.Test so that
	/// the methods can be mocked.
	/// </summary>
	public class TestWrapper
	{
		public virtual TestScoreList GetActiveTestScores(Session session, Int64 testID, Int64 docID) => Test.GetActiveTestScores(session, testID, docID);

		public virtual Test GetTestByID(String datasourcename, Int64 testID) => Test.GetTestByID(datasourcename, testID);
	}

	/// <summary>
	/// Wrapper class used to wrap static method of Meldanix.Core.User so that
	/// the methods can be mocked.
	/// </summary>
	public class UserWrapper
	{
		public virtual User FromID(String datasourcename, Int64 UserID) => User.FromID(datasourcename, UserID);

		/// <summary>
		/// Reading DisplayName through a virtual member lets tests supply a name without a real
		/// user record.
		/// </summary>
		public virtual String DisplayName(User usr) => usr.DisplayName;

		public virtual UserGroupList GetUserGroups(User user) => user.GetUserGroups();
	}

	/// <summary>
	/// Wrapper class used to wrap the compliance testing notifications so that
	/// the methods can be mocked.
	/// </summary>
	public class TestNotificationWrapper
	{
		/// <summary>
		/// One overload per notification type so each send can be mocked or verified separately;
		/// each just calls Send on the object given.
		/// </summary>
		public virtual void Send(TestScoringCompleteNotification testNotification)
		{
			testNotification.Send();
		}

		public virtual void Send(TestUserPassFailNotification testNotification)
		{
			testNotification.Send();
		}

		public virtual void Send(TestAdminPassNotification testNotification)
		{
			testNotification.Send();
		}

		public virtual void Send(TestAdminFailNotification testNotification)
		{
			testNotification.Send();
		}

		public virtual void Send(TestNeedsScoredNotification testNotification)
		{
			testNotification.Send();
		}
	}
}
