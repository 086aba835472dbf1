/*
 * Holds a test's notification switches and the admin users chosen for them; the admin list starts
 * empty rather than null.
 */
using System.Collections.Generic;

namespace Meldanix.Core.TestsAndSurveys
{
  public class TestNotifications
  {
		public bool NotifyManualScoring { get; set; }
		public bool NotifyScoringComplete { get; set; }
		public bool NotifyUserPassFail { get; set; }
		public bool NotifyAdminPass { get; set; }
		public bool NotifyAdminFail { get; set; }
    public List<UserInfo> SelectedAdminUsers { get; set; } = new List<UserInfo>();
  }
}
