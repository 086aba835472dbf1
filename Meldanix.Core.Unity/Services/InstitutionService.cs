/*
 * Exposes institution lists and a user's institution membership as request/response service
 * methods, each starting with a required session. The two read methods first pass the super-user
 * check, then load institutions from the session's data source and return them as the
 * "institutions" element list. The add and remove methods resolve the target user through an
 * administration service, lock, load the user's current institutions, change that list in memory,
 * and write it back only if something changed. The lock is released in a finally block so an
 * exception during the update does not leave it held.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;

namespace Meldanix.Core.Unity.Services {
	/// <summary>
	/// The Institution is an Unity plugin service used for retrieving Institution related information.
	/// </summary>
	[ServiceClass(typeof(UnityProvider), "InstitutionService")]
	public class InstitutionService : ServiceClassBase {
		#region Service Methods

		/// <summary>
		/// Gets all of the Institutions that are currently configured versus those assigned to the User.
		/// </summary>
		[ServiceMethod("GetInstitutions")]
		[ServiceParameter("institutions", true, ServiceParameterDirection.OUT)]
		private void GetInstitutions() {
			// Without a session the request fails here, before the super-user check or any data
			// access.
			ServiceUtility.RequireSession(Session);

			// Throws InvalidOperationException for callers who are not super users, so no
			// institution data is read for them.
			CheckForInstitutionalSuperUser();

			// This is every configured institution in the data source, not filtered by user.
			InstitutionList institutionList = Institution.GetInstitutions(Session.DataSourceName);
			SoaResponse.AddParameter("institutions", ToElementList(institutionList));
		}

		/// <summary>
		/// Gets all of the Institutions that have access to the given User.
		/// </summary>
		[ServiceMethod("GetInstitutionsForUser")]
		[ServiceParameter("UserID", true, ServiceParameterDirection.IN)]
		[ServiceParameter("institutions", true, ServiceParameterDirection.OUT)]
		private void GetInstitutionsForUser() {
			ServiceUtility.RequireSession(Session);

			CheckForInstitutionalSuperUser();

			IAdministrationService service = GetAdministrationService();
			InstitutionServiceModel serviceModel = GetServiceModelInstance();

			// FindUser throws for IDs of zero or below and for users the administration service
			// does not list.
			User user = FindUser(service, serviceModel.UserID);

			InstitutionList userInstitutionList = Institution.GetInstitutionsForUser(Session.DataSourceName, user.ID);
			SoaResponse.AddParameter("institutions", ToElementList(userInstitutionList));
		}

		/// <summary>
		/// Add User to given Institutions.
		/// </summary>
		[ServiceMethod("AddUserToInstitutions")]
		[ServiceParameter("UserID", true, ServiceParameterDirection.IN)]
		[ServiceParameter("InstitutionIDs", true, ServiceParameterDirection.IN)]
		private void AddUserToInstitutions() {
			ServiceUtility.RequireSession(Session);

			IAdministrationService service = GetAdministrationService();
			InstitutionServiceModel serviceModel = GetServiceModelInstance();

			User user = FindUser(service, serviceModel.UserID);

			// A missing or empty list returns before any lock is taken or anything is written, and
			// no response parameter is added.
			ElementList institutions = GetRequestElementList("InstitutionIDs");
			if (institutions == null || institutions.Count == 0) {
				return;
			}

			// Loaded once before locking and used to check that each requested ID names a real
			// institution.
			InstitutionList allInstitutionList = Institution.GetInstitutions(Session.DataSourceName);

			var manager = new LockManager(Session);

			LockableItem currentLock;
			// The lock counts only if TryLock succeeds and the returned item reports Locked;
			// otherwise the failure is logged and UnableToObtainLockException is thrown, so no
			// change is written unlocked.
			if (!manager.TryLock(new LockableItem(Session, new User(Session.DataSourceName)), out currentLock) ||
			    !lockObtained(currentLock)) {
				ErrorViewerWriter.Write(0,
				                        string.Format("Update User's Institutions action failed. Unable to obtain lock for the User (ID: {0}).",
				                                      user.ID),
				                        Microsoft.Extensions.Logging.LogLevel.Error);
				throw new UnableToObtainLockException("Update User's Institutions action failed. Unable to obtain lock for the User.");
			}

			// The try starts only after the lock is held, so the finally block never releases a
			// lock this call did not take.
			try {
				InstitutionList userInstitution = Institution.GetInstitutionsForUser(Session.DataSourceName, user.ID);

				bool updatesMade = false;
				foreach (Element institution in institutions) {
					// A missing InstitutionID becomes -1 and then goes through the same lookup as
					// any other ID.
					long institutionId = institution.GetRequestProperty("InstitutionID", -1L);
					// IDs already on the user's list are skipped; because each added institution
					// joins userInstitution, a repeated ID later in the same request is checked
					// against it too.
					if (!userInstitution.ContainsID(institutionId)) {
						Institution inst = allInstitutionList.Find(institutionId);
						// An unknown ID is logged and skipped while the remaining IDs are still
						// processed, so the request does not fail.
						if (inst == null) {
							ErrorViewerWriter.Write(0,
							                        string.Format("Unable to find Institution ID {0}. Failed to add the User (ID: {1}) to the Institution (ID: {2}).",
							                                      institutionId,
							                                      user.ID,
							                                      institutionId),
							                        Microsoft.Extensions.Logging.LogLevel.Error);
						} else {
							userInstitution.Add(inst);
							updatesMade = true;
						}
					}
				}

				if (updatesMade) {
					// Receives the whole list, existing plus newly added institutions, not only
					// the additions.
					service.SetAllowableInstitutions(userInstitution, user);
				}
			} finally {
				// Status is checked again so TryUnlock is only called for a lock that is actually
				// held.
				if (lockObtained(currentLock)) {
					manager.TryUnlock(currentLock);
				}
			}
		}

		/// <summary>
		/// Removes User from given Institutions.
		/// </summary>
		[ServiceMethod("RemoveUserFromInstitutions")]
		[ServiceParameter("UserID", true, ServiceParameterDirection.IN)]
		[ServiceParameter("InstitutionIDs", true, ServiceParameterDirection.IN)]
		private void RemoveUserFromInstitutions() {
			ServiceUtility.RequireSession(Session);

			IAdministrationService service = GetAdministrationService();
			InstitutionServiceModel serviceModel = GetServiceModelInstance();

			User user = FindUser(service, serviceModel.UserID);

			ElementList institutions = GetRequestElementList("InstitutionIDs");
			if (institutions == null || institutions.Count == 0) {
				return;
			}

			var manager = new LockManager(Session);

			LockableItem currentLock;
			if (!manager.TryLock(new LockableItem(Session, new User(Session.DataSourceName)), out currentLock) ||
			    !lockObtained(currentLock)) {
				ErrorViewerWriter.Write(0,
				                        string.Format("Update User's Institutions action failed. Unable to obtain lock for the User (ID: {0}).",
				                                      user.ID),
				                        Microsoft.Extensions.Logging.LogLevel.Error);
				throw new UnableToObtainLockException("Update User's Institutions action failed. Unable to obtain lock for the User.");
			}

			try {
				InstitutionList userInstitution = Institution.GetInstitutionsForUser(Session.DataSourceName, user.ID);

				bool updatesMade = false;
				foreach (Element institution in institutions) {
					long institutionId = institution.GetRequestProperty("InstitutionID", -1L);
					// IDs the user is not assigned to give no match and are ignored without
					// logging.
					Institution inst = userInstitution.Find(institutionId);

					if (inst != null) {
						userInstitution.Remove(inst);
						updatesMade = true;
					}
				}

				if (updatesMade) {
					// Receives the list that remains after removals, so an empty list is passed
					// when every institution was removed.
					service.SetAllowableInstitutions(userInstitution, user);
				}
			} finally {
				if (lockObtained(currentLock)) {
					manager.TryUnlock(currentLock);
				}
			}
		}

		#endregion

		#region Utilities

		private IAdministrationService GetAdministrationService() {
			IAdministrationService service;
			// The administration service is obtained inside the reauthentication override; the
			// override ends once the service is returned.
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges()) {
				service = Session.GetAdministrationService(null);
			}
			return service;
		}

		private InstitutionServiceModel GetServiceModelInstance() {
			return new InstitutionServiceModel(this, SoaRequest, SoaResponse);
		}

		private void CheckForInstitutionalSuperUser() {
			// note that the administration service Users list has no Institutions info,
			// but in the interest of both simplicity and performance, we're using the AdministrationServiceCache version
			if (!CachedUserInfoProvider.GetCachedUserInfo(Session.DataSourceName).Find(Session.User.ID)
			                           .IsSuperUser) {
				throw new InvalidOperationException("The current user is not a Super User and cannot perform the operation.");
			}
		}

		/// <summary>
		/// Rejects non-positive IDs with ArgumentException before any lookup, then logs and throws
		/// InvalidOperationException if the user is not in the service's Users list.
		/// </summary>
		private static User FindUser(IAdministrationService adminService, long userID) {
			if (userID <= 0) {
				throw new ArgumentException("Invalid user ID.");
			}
			User user = adminService.Users.Find(userID);
			if (user == null) {
				ErrorViewerWriter.Write(0,
				                        string.Format("Unable to find user ID {0}. Verify that the user exists or if the current user has rights to administer the user.",
				                                      userID),
				                        Microsoft.Extensions.Logging.LogLevel.Error);
				throw new InvalidOperationException(
					"Unable to find user ID. Verify that the user exists or if the current user has rights to administer the user.");
			}
			return user;
		}

		/// <summary>
		/// A null item or any status other than Locked counts as not obtained.
		/// </summary>
		private static bool lockObtained(LockableItem currentLock) {
			return currentLock != null && LockStatus.Locked == currentLock.LockStatus;
		}

		/// <summary>
		/// Serializes each institution into an ElementList named "Institution"; an empty list
		/// yields an empty element list.
		/// </summary>
		private static ElementList ToElementList(InstitutionList institutionlist) {
			var elementList = new ElementList("Institution");
			foreach (Institution institution in institutionlist) {
				elementList.Add(UnitySerializer.Serialize(institution));
			}
			return elementList;
		}

		#endregion
	}
}
