/*
 * Reads the reverse keyset lookup configuration, exclusion, column and context-exclusion lists
 * through a context and converts each query result into its list type, passing along the adapter's
 * data-source name. It also loads and stores one screen position and size for each workstation and
 * user, kept under a fixed screen name. The factory builds the context from the data-source name
 * unless the caller supplies one. The session overloads take the workstation and user IDs from the
 * session and forward them to the ID-based methods.
 */
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Core.Infrastructure;

namespace Meldanix.Core.DataAccessAdapter
{
	public class ReverseKeysetLookupDataAccessAdapterFactory : IReverseKeysetLookupDataAccessFactory
	{
		public IReverseKeysetLookupDataAccess Create(string dataSourceName)
		{
			return Create(dataSourceName, ReverseKeysetLookupContext.Create(dataSourceName));
		}

		public IReverseKeysetLookupDataAccess Create(string dataSourceName, IReverseKeysetLookupContext context)
		{
			return new ReverseKeysetLookupDataAccessAdapter(dataSourceName, context);
		}
	}

	public class ReverseKeysetLookupDataAccessAdapter : IReverseKeysetLookupDataAccess
	{
		private string _dataSourceName;
		private IReverseKeysetLookupContext _context;

		public ReverseKeysetLookupDataAccessAdapter(string dataSourceName, IReverseKeysetLookupContext context)
		{
			_dataSourceName = dataSourceName;
			_context = context;
		}

		public ReverseKeysetLookupConfigurationList GetReverseKeysetLookupConfigurations()
		{
			return _context.GetConfigurationsQuery().ConvertTo<sqlookupconfig, ReverseKeysetLookupConfigurationList>(_dataSourceName);
		}

		public ReverseKeysetLookupExclusionList GetReverseKeysetLookupExclusions()
		{
			return _context.GetExclusionQuery().ConvertTo<sqlookupexclude, ReverseKeysetLookupExclusionList>(_dataSourceName);
		}

		public ReverseKeysetLookupColumnList GetReverseKeysetLookupColumns()
		{
			return _context.GetKeysetColumnsQuery().ConvertTo<sqlookupcolumns, ReverseKeysetLookupColumnList>(_dataSourceName);
		}

		public ReverseKeysetLookupContextExclusionList GetReverseKeysetLookupContextExclusions()
		{
			return _context.GetContextExclusionQuery().ConvertTo<sqlookupctxexclude, ReverseKeysetLookupContextExclusionList>(_dataSourceName);
		}

		public ReverseKeysetLookupInfo GetReverseKeysetLookupInfo(Session session)
		{
			// This dereferences session.User, so a session whose User is null throws here rather
			// than returning null.
			return GetReverseKeysetLookupInfo(session.WorkstationID, session.User.ID);
		}

		public void SetReverseKeysetLookupInfo(Session session, long xPos, long yPos, long xLen, long yLen)
		{
			// Arguments are passed in the order x position, y position, x length, y length to the
			// six-value overload, matching its parameters.
			SetReverseKeysetLookupInfo(session.WorkstationID, session.User.ID, xPos, yPos, xLen, yLen);
		}

		/// <summary>
		/// Returns null when nothing is stored for this workstation and user.
		/// </summary>
		public ReverseKeysetLookupInfo GetReverseKeysetLookupInfo(long WorkstationID, long UserID)
		{
			// The screen name must match the one written by SetReverseKeysetLookupInfo, or the
			// read will not find the stored row.
			userenvscreen userEnvScreen = _context.GetScreenInfoQuery("ReverseKSLookupUnity", WorkstationID, UserID);

			if (userEnvScreen == null)
			{
				return null;
			}

			return userEnvScreen.ConvertTo<userenvscreen, ReverseKeysetLookupInfo>(_dataSourceName);
		}

		/// <summary>
		/// Deletes the stored entry before inserting, so each workstation and user keeps at most
		/// one row under this screen name.
		/// </summary>
		public void SetReverseKeysetLookupInfo(long workstationID, long userID, long xPos, long yPos, long xLen, long yLen)
		{
			// If the insert below throws, the delete has already run, so the workstation and user
			// are left with no stored row.
			_context.DeleteReverseKeysetLookupInfoQuery("ReverseKSLookupUnity", workstationID, userID);

			userenvscreen envScreen = new userenvscreen();
			envScreen.envscrname = "ReverseKSLookupUnity";
			// The itemnum column carries the workstation ID, and the read looks the row up by that
			// same ID.
			envScreen.itemnum = workstationID;
			envScreen.usernum = userID;
			envScreen.xpos = xPos;
			envScreen.ypos = yPos;
			envScreen.xlen = xLen;
			envScreen.ylen = yLen;

			// The row holds the position and size exactly as given, with no range or sign check,
			// so zero or negative values are stored unchanged.
			_context.InsertReverseKeysetLookupInfoQuery(envScreen);
		}
	}
}
