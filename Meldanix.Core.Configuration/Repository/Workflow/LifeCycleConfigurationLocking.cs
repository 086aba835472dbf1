using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Utility;
using Meldanix.Common.Core.Utility.Extensions;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Workflow.Exceptions;
using FenteLor;
using Meldanix.Workflow.DatabaseFlags;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Configuration.Repository.Workflow
{
	/// <summary>
	/// Class to manage locking capabilities for Life Cycle configurations.
	/// </summary>
	public static class LifeCycleConfigurationLocking
	{
		/// <summary>
		/// Checks if a Life Cycle is locked for editing.
		/// </summary>
		/// <param name="dataSourceName">OnBase data source.</param>
		/// <param name="lifeCycleID">Life Cycle object id.</param>
		/// <param name="withPassword">Output parameter, will be set to true if lock has a password.</param>
		/// <returns><c>true</c> if Life Cycle is locked for editing, otherwise <c>false</c></returns>
		public static bool IsLifeCycleLocked(string dataSourceName, long lifeCycleID, out bool withPassword)
		{
			var wfDataAccess = new WFRepositoryDataAccess(dataSourceName);
			var lifeCycle = wfDataAccess.GetDataObjectByID<lifecycle>(lifecycle.Columns.LCNUM, lifeCycleID);

			if (lifeCycle != null)
			{
				//Lock flag is set and password fields are populated.
				withPassword = lifeCycle.encryptedpassword.IsNotEmptyString();
				return lifeCycle.flags.IsFlagSet(LifeCycleFlags.Locked);
			}
			else
			{
				withPassword = false;
				return false;
			}
		}

		/// <summary>
		/// Checks if a given password correctly unlocks a Life Cycle.
		/// </summary>
		/// <param name="dataSourceName">OnBase data source.</param>
		/// <param name="lifeCycleID">Life Cycle object id.</param>
		/// <param name="password">Password for a Life Cycle.</param>
		/// <returns><c>true</c> if password is valid, otherwise <c>false</c></returns>
		public static bool IsPasswordValid(string dataSourceName, long lifeCycleID, string password)
		{
			var wfDataAccess = new WFRepositoryDataAccess(dataSourceName);
			var lifeCycle = wfDataAccess.GetDataObjectByID<lifecycle>(lifecycle.Columns.LCNUM, lifeCycleID);

			if (lifeCycle != null)
			{
				if (lifeCycle.encryptedpassword.IsEmptyString())
				{
					return true;
				}

				//Statement is legacy security.  If 0 is passed in that indicates to use the 
				//original hashing algorithm, otherwise use the new HashAlgorithm enum value.
				if (lifeCycle.encryptedpassword.Length != 40
				    && lifeCycle.encryptedpassword.Length != 28)
				{
					//check for other legacy passwords that were stored shorter.
					throw new UnsupportedPasswordFormatException();
				}

				var algorithm = (PasswordEncryptionAlgorithm)lifeCycle.encryptiontype;
				if (algorithm == PasswordEncryptionAlgorithm.Legacy
				    && HashingUtility.HashStringWithLegacyAlgorithm(password) == lifeCycle.encryptedpassword)
				{
					return true;
				}

				return HashingUtility.HashPassword(password, algorithm, lifeCycle.obuniqueid) == lifeCycle.encryptedpassword;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Builds a password and associated members for a given Life Cycle.
		/// </summary>
		/// <param name="session">Session in which to run on.</param>
		/// <param name="lifeCycleID">Life Cycle object id.</param>
		/// <param name="password">Password for the Life Cycle.</param>
		/// <param name="errorMessage">Error message</param>
		/// <returns>bool value indicating success.</returns>
		public static bool SetPassword(Session session, long lifeCycleID, string password, out string errorMessage)
		{
			errorMessage = string.Empty;
			if (!WorkflowPasswordPolicyEvaluator.ValidatePassword(session, password, out errorMessage))
			{
				Logging.TraceLogWriter.Write(LogLevel.Debug, $"Error trying to set a life cycle password: {errorMessage}");
				return false;
			}

			var wfDataAccess = new WFRepositoryDataAccess(session.DataSourceName);
			var lifeCycle = wfDataAccess.GetDataObjectByID<lifecycle>(lifecycle.Columns.LCNUM, lifeCycleID);

			if (lifeCycle != null)
			{
				var algorithm = PasswordEncryptionAlgorithm.MD5_SHA1_DEZIP_Bit128;
				long objectId = HashingUtility.GenerateUniqueIDForCaseSensitiveAlgorithm();
				var passwordHash = HashingUtility.HashPassword(password, algorithm, objectId);

				wfDataAccess.SetLifeCycleConfigurationLockingPassword(lifeCycleID, passwordHash, (long)algorithm, objectId);
			}

			return true;
		}

		/// <summary>
		/// Removes password associated with given Life Cycle.
		/// </summary>
		/// <param name="dataSourceName">OnBase data source.</param>
		/// <param name="lifeCycleID">Life Cycle object id.</param>
		public static void RemovePassword(string dataSourceName, long lifeCycleID)
		{
			var wfDataAccess = new WFRepositoryDataAccess(dataSourceName);
			wfDataAccess.RemoveLifeCycleConfigurationLockingPassword(lifeCycleID);
		}
	}
}
