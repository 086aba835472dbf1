/*
 * Answers whether a user holds a plan-review privilege. A per-session PrivCollection merges the
 * privilege rows into one bit mask per user, kept in user order for binary search, and
 * CheckPrivilege tests the requested flag against that mask. HasPrivilege adds a license gate
 * first: when IsPlanReviewEnabled fails, it returns false without reading any privileges. Separate
 * helpers decide whether documents qualify for the engineering viewer by their rendition's display
 * type.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.License;
using FenteLor;

namespace Meldanix.Applications.PlanReview.Data
{
	public class PlanReviewPrivilege : DataObjectContainer<eplanprivs>
	{
		/// <summary>
		/// Snapshot of merged per-user privileges built once from a privilege list; lookups assume
		/// the entries arrived in ascending user ID order.
		/// </summary>
		private class PrivCollection
		{
			private struct UserPrivs
			{
				public long Privs;
				public long UserID;

				/// <summary>
				/// Zero user and zero privileges mark the absence of an entry; this value is both
				/// the loop's starting sentinel and the miss result of BinarySearch.
				/// </summary>
				public static UserPrivs Empty
				{
					get
					{
						UserPrivs privs = new UserPrivs();

						privs.UserID = 0;
						privs.Privs = 0;

						return privs;
					}
				}

				public bool IsEmpty
				{
					get { return (UserID == 0 && Privs == 0); }
				}

				public override bool Equals(object obj)
				{
					return (obj is PrivCollection.UserPrivs && this == (PrivCollection.UserPrivs)obj);
				}

				public override int GetHashCode()
				{
					return UserID.GetHashCode();
				}

				public static bool operator ==(PrivCollection.UserPrivs left, PrivCollection.UserPrivs right)
				{
					return (left.UserID == right.UserID && left.Privs == right.Privs);
				}

				public static bool operator !=(PrivCollection.UserPrivs left, PrivCollection.UserPrivs right)
				{
					return !(left == right);
				}
			}

			private UserPrivs[] _privs;

			public PrivCollection(PlanReviewPrivilegeList list)
			{
				System.Collections.ArrayList privsDictionary = new System.Collections.ArrayList();
				UserPrivs current = UserPrivs.Empty;

				// Rows for the same user must be adjacent, because each change of UserID closes
				// the current entry and starts a new one; rows A, A, B with privileges 1, 2, 4
				// give A=3 and B=4.
				for (int i = 0; i < list.Count; i++)
				{
					PlanReviewPrivilege privs = list[i];

					// An entry for user 0 with no privileges equals Empty, so it is neither closed
					// here nor added at the end.
					if (current == UserPrivs.Empty || current.UserID != privs.UserID)
					{
						if (current != UserPrivs.Empty)
							privsDictionary.Add(current);

						current = new UserPrivs();
						current.UserID = privs.UserID;
						current.Privs = privs.Privileges;
					}

					current.Privs |= privs.Privileges;
				}

				if (current != UserPrivs.Empty)
					privsDictionary.Add(current);

				_privs = new UserPrivs[privsDictionary.Count];
				for (int i = 0; i < privsDictionary.Count; i++)
				{
					_privs[i] = (UserPrivs)privsDictionary[i];
				}
			}

			/// <summary>
			/// Returns 0 for a user with no rows, because the search falls back to Empty.
			/// </summary>
			public long GetUserPrivs(long userID)
			{
				return BinarySearch(userID).Privs;
			}

			private UserPrivs BinarySearch(long userID)
			{
				UserPrivs result = UserPrivs.Empty;

				int low = 0;
				int high = _privs.Length - 1;
				// Halves the range by UserID, which finds a match only when _privs is ascending by
				// UserID.
				while (low <= high)
				{
					int middle = (low + high) / 2;
					UserPrivs p = _privs[middle];

					if (p.UserID == userID)
					{
						result = p;
						break;
					}
					else if (p.UserID > userID)
						high = middle - 1;
					else
						low = middle + 1;
				}

				return result;
			}
		}

		private static SessionLoader<PrivCollection> _privCollectionLoader =
			new SessionLoader<PrivCollection>(PrivCollectionLoader);

		public PlanReviewPrivilege()
		{
		}

		public virtual Int64 Privileges
		{
			get { return dataObject.userprivilege0; }
		}

		public virtual Int64 UserGroupID
		{
			get { return dataObject.usergroupnum; }
		}

		public virtual Int64 UserID
		{
			get;
			// Not read from the row, unlike Privileges and UserGroupID; only code with internal
			// access can set it.
			internal set;
		}

		public static bool HasPrivilege(Session session, PlanReviewPrivilegeType privilegeType)
		{
			return Meldanix.Applications.PlanReview.Data.PlanReviewPrivilege.HasPrivilege(session, session.User.ID, privilegeType);
		}

		public static bool HasPrivilege(Session session, long userID, PlanReviewPrivilegeType privilegeType)
		{
			// Without a plan-review license every privilege is denied, whatever the stored bits
			// say.
			if (!Meldanix.Applications.PlanReview.Data.PlanReviewPrivilege.IsPlanReviewEnabled(session))
				return false;

			return Meldanix.Applications.PlanReview.Data.PlanReviewPrivilege.CheckPrivilege(session, userID, privilegeType);
		}

		public static bool CheckPrivilege(Session session, PlanReviewPrivilegeType privilegeType)
		{
			return Meldanix.Applications.PlanReview.Data.PlanReviewPrivilege.CheckPrivilege(session, session.User.ID, privilegeType);
		}

		/// <summary>
		/// Skips the license gate and reads the mask from the collection returned for this session.
		/// </summary>
		public static bool CheckPrivilege(Session session, long userID, PlanReviewPrivilegeType priv)
		{
			PrivCollection coll = GetPrivCollection(session);
			long privs = coll.GetUserPrivs(userID);
			return FlagUtility.IsFlagSet<PlanReviewPrivilegeType>(privs, priv);
		}

		public static bool IsPlanReviewEnabled(Session session)
		{
			// A named electronic plan-review user on a licensed product passes; otherwise a site
			// administrator passes only if the web viewer admin-content product is licensed, so an
			// administrator without the named option can still get access under that second
			// license.
			LicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);
			bool licensed = (licenseManager.IsProductLicensed(ProductType.Prod_Plan_Review) && session.User.LicenseOptions.NamedElectronicPlanReviewUser);
			if (!licensed && Meldanix.Core.User.AccessPermissions(session, ClientPrivilege.AdministerSite))
			{
				licensed = licenseManager.IsProductLicensed(ProductType.Prod_PlanReview_WebviewerAdmincontent);
			}

			return licensed;
		}

		public static bool IsEngineeringViewerLicensed(Meldanix.Core.Session session)
		{
			return Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(session, ClientProductCode.PlanReviewEngineeringViewerWebclient);
		}

		public static bool IsEngineeringViewerDocuments(Session session, System.Collections.Generic.IDictionary<Int64, Int64> documentIdList)
		{
			// An empty dictionary yields true; keys are document IDs and values are revision IDs,
			// and the loop stops at the first document that does not qualify.
			bool allEngineeringViewerDocuments = true;
			foreach (System.Collections.Generic.KeyValuePair<Int64, Int64> pair in documentIdList)
			{
				if (!DocumentIsUsedByEngineeringViewer(session, pair.Key, pair.Value))
				{
					allEngineeringViewerDocuments = false;
					break;
				}
			}

			return allEngineeringViewerDocuments;
		}

		public static bool IsEngineeringViewerDocument(Session session, long documentId, Int64 revisionId = -1)
		{
			return DocumentIsUsedByEngineeringViewer(session, documentId, revisionId);
		}

		/// <summary>
		/// True only for the three AutoCAD display types; any exception from looking up the
		/// rendition or its file type is swallowed and reported as false.
		/// </summary>
		private static bool DocumentIsUsedByEngineeringViewer(Session session, long documentId, Int64 revisionId)
		{
			try
			{
				var rendition = Meldanix.Core.Canvas.DocumentHelper.GetRenditionFromIds(session, documentId, revisionId, -1);
				DisplayType displayType = rendition.FileType.DisplayType;

				if (displayType == DisplayType.AutoCAD ||
					displayType == DisplayType.AutoCAD3D ||
					displayType == DisplayType.AutoCAD3DWEB)
					return true;

				return false;
			}
			catch
			{
				return false;
			}
		}

		private static PrivCollection GetPrivCollection(Session session)
		{
			return CoreUtility.GetSessionCollection<PrivCollection>(session, _privCollectionLoader, CacheKey.PlanReviewControlPrivileges);
		}

		/// <summary>
		/// Builds the collection from the rows that GetPlanReviewPrivileges returns for the
		/// session's data source.
		/// </summary>
		private static PrivCollection PrivCollectionLoader(Session session)
		{
			PlanReviewDataAccess dataAccess = new PlanReviewDataAccess(session.DataSourceName);

			return new PrivCollection(dataAccess.GetPlanReviewPrivileges());
		}
	}

	public class PlanReviewPrivilegeList : DataObjectList<PlanReviewPrivilege>
	{
	}
}
