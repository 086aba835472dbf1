/*
 * Gathers the key names for project values as string constants. Each one is a compile-time
 * constant copied into the code that uses it, so changing a value means rebuilding that code.
 */
using System;
using Meldanix.Core;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Applications.PlanReview.Data
{
	/// <summary>
	/// Key names for project values.
	/// </summary>
	public struct EPlanProjectConstants
	{
		/// <summary>
		/// EP_PROJECT_REVIEWTYPE ("RevType") and EP_PROJECT_REVIEW_TYPE ("ReviewType") are distinct
		/// keys.
		/// </summary>
		public const string EP_PROJECT_NUM = "ID";
		public const string EP_PROJECT_FLAGS = "Flags";
		public const string EP_PROJECT_NAME = "Name";
		/// <summary>
		/// ID, ProjID and ExtID are three distinct keys: the project number, its identifier and its
		/// external ID.
		/// </summary>
		public const string EP_PROJECT_EXTERNAL_ID = "ExtID";
		public const string EP_PROJECT_DATE = "Date";
		public const string EP_PROJECT_IDENTIFIER = "ProjID";
		public const string EP_PROJECT_REVIEWTYPE = "RevType";
		public const string EP_PROJECT_STATUSTEXT = "StatusText";
		public const string EP_PROJECT_STATUS = "Status";
		public const string EP_PROJECT_INWORKFLOW = "InWorkflow";
		public const string EP_PROJECT_ACCESSRIGHTS = "AccessRights";
		public const string EP_PROJECT_GROUPID = "ProjectGroupID";
		public const string EP_PROJECT_GROUPNAME = "ProjectGroupName";
		public const string EP_PROJECT_FORMID = "FormID";
		/// <summary>
		/// ProjectAccess and AccessRights are separate keys and never stand in for each other.
		/// </summary>
		public const string EP_PROJECT_PROJECTACCESS = "ProjectAccess";
		public const string EP_PROJECT_REVIEW_TYPE = "ReviewType";
	}
}
