/*
 * Serves Outlook task pane sections, subsections, constraints and per-user section overrides, all
 * read from the per-data-source cache that ProviderBase supplies. Sections are filtered for a user
 * by ownership: a section whose Usernum matches the user is always visible. A global section, with
 * Usernum 0, is visible only when the group security map allows that user for its ID.
 * Application-specific lists also hide global sections that the current user has already
 * personalized, that is, copied into a section whose CreatedFromID points back to the global one.
 * CacheKeysToClear names every cached collection and lookup that is dropped together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.Providers
{
	internal class OutlookMetadataProvider : ProviderBase, IOutlookMetadataProvider
	{
		private readonly IUserSecurityRepositoryProvider _userSecurityRepositoryProvider;

		public OutlookMetadataProvider(IDataSourceCacheProvider dataSourceCacheProvider, IUserSecurityRepositoryProvider userSecurityRepositoryProvider, IUserSecurityService userSecurityService)
			: base(dataSourceCacheProvider, userSecurityService)
		{
			Guard.VerifyArgumentNotNull(userSecurityRepositoryProvider, nameof(userSecurityRepositoryProvider));

			_userSecurityRepositoryProvider = userSecurityRepositoryProvider;
		}

		/// <summary>
		/// Four cached collections plus two per-section lookup keys are cleared together, so the
		/// sections, subsections, constraints and overrides never go stale independently.
		/// </summary>
		protected override IEnumerable<string> CacheKeysToClear()
		{
			yield return DataSourceCollectionCacheKey<IOutlookTaskPaneSection>();
			yield return DataSourceCollectionCacheKey<IOutlookTaskPaneSubSection>();
			yield return DataSourceCollectionCacheKey<IOutlookTaskPaneSectionConstraint>();
			yield return DataSourceCollectionCacheKey<ITaskPaneSectionUserOverride>();
			yield return "OTPConstraintOTPBySectionCacheKey"; // intentionally not using the convenience methods so that the names are very obvious
			yield return "OTPSubSectionBySectionCacheKey"; // intentionally not using the convenience methods so that the names are very obvious
		}

		public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return GetDataSourceCache(dataSourceName).GetOutlookTaskPaneSections();
		}

		public IOutlookTaskPaneSection OutlookTaskPaneSectionFromID(string dataSourceName, long id)
		{
			// A non-positive ID short-circuits to null before the data source name is validated.
			if (id <= 0)
			{
				return null;
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return GetOutlookTaskPaneSections(dataSourceName).Find(id);
		}

		/// <summary>
		/// Sections owned by other users are never included. For example, for user 7 a section with
		/// Usernum 7 is kept, one with Usernum 3 is dropped, and one with Usernum 0 is kept only if
		/// the group map allows user 7 for its ID.
		/// </summary>
		public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections(string dataSourceName, IUser user)
		{
			var sections = GetOutlookTaskPaneSections(dataSourceName);
			var groupSecurityMap = _userSecurityRepositoryProvider.GetUserSecurityRepository(dataSourceName).GetUserGroupSecurityMapForType(ObjectType.OutlookTaskPaneSection);
			var userSections = new CoreObjectList<IOutlookTaskPaneSection>();
			foreach (var section in sections)
			{
				if (section.Usernum == user.ID)
				{
					userSections.Add(section);
				}
				else if (section.Usernum == 0 && groupSecurityMap.AccessAllowedForUserAndID(user, section.ID))
				{
					userSections.Add(section);
				}
			}

			return userSections;
		}

		public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections(ISession session)
		{
			return GetOutlookTaskPaneSections(session.DataSourceName, session.User);
		}

		public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSectionsForUserAndApplication(ISession session, long applicationID)
		{
			return GetOutlookTaskPaneSectionsForUserAndApplication(session.DataSourceName, session.User, applicationID);
		}

		/// <summary>
		/// Applies the same ownership and group rule as the user overload, but only to the sections
		/// of the given application.
		/// </summary>
		public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSectionsForUserAndApplication(string datasourceName, IUser user, long applicationID)
		{
			var userSections = new CoreObjectList<IOutlookTaskPaneSection>();
			var groupSecurityMap = _userSecurityRepositoryProvider.GetUserSecurityRepository(datasourceName).GetUserGroupSecurityMapForType(ObjectType.OutlookTaskPaneSection);
			foreach (OutlookTaskPaneSection section in GetOutlookTaskPaneSectionsForApplication(datasourceName, applicationID))
			{
				if (section.Usernum == user.ID)
				{
					userSections.Add(section);
				}
				else if (section.Usernum == 0 && groupSecurityMap.AccessAllowedForUserAndID(user, section.ID))
				{
					userSections.Add(section);
				}
			}

			return userSections;
		}


		public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSectionsForApplication(string datasourceName, long applicationID)
		{
			var appSections = new CoreObjectList<IOutlookTaskPaneSection>();

			// An application ID of 0 yields an empty list rather than every section.
			if (applicationID != 0)
			{
				var allSections = GetOutlookTaskPaneSections(datasourceName);
				foreach (var section in allSections)
				{
					if (section.ApplicationID == applicationID)
					{
						appSections.Add(section);
					}
				}
			}

			return appSections;
		}

		/// <summary>
		/// User-owned sections are always kept. A global section is dropped when the session user
		/// has a section created from it. For example, a user-owned copy with CreatedFromID 12
		/// hides global section 12.
		/// </summary>
		public ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSectionsForApplication(ISession session, long applicationID)
		{
			var appSections = new CoreObjectList<IOutlookTaskPaneSection>();

			if (applicationID != 0)
			{
				var overriddenGlobalSections = session == null ? new List<long>() : GetOverriddenGlobalSectionList(session);

				foreach (var section in GetOutlookTaskPaneSectionsForApplication(session.DataSourceName, applicationID))
				{
					if (section.Usernum != 0 || !overriddenGlobalSections.Contains(section.ID))
					{
						appSections.Add(section);
					}
				}
			}

			return appSections;
		}

		public ICoreObjectList<IOutlookTaskPaneSection> GetCreatedFromSectionsForGlobalSectionID(string dataSourceName, long globalSectionID)
		{
			// Returns the copies made from a global section, across every user.
			var overrides = GetOutlookTaskPaneSections(dataSourceName).Where(section => section.CreatedFromID == globalSectionID);

			return new CoreObjectList<IOutlookTaskPaneSection>(overrides);
		}

		public ICoreObjectList<IOutlookTaskPaneSubSection> GetOutlookTaskPaneSubSections(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return GetDataSourceCache(dataSourceName).GetOutlookTaskPaneSubSections();
		}

		public ICoreObjectList<IOutlookTaskPaneSubSection> GetOutlookTaskPaneSubSectionsForSection(string dataSourceName, long sectionID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return GetDataSourceCache(dataSourceName).GetOutlookTaskPaneSubSectionsForSection(sectionID);
		}

		public ICoreObjectList<IOutlookTaskPaneSectionConstraint> GetConstraintsForTaskPaneSection(string dataSourceName, long taskPaneSectionId)
		{
			// A non-positive section ID returns an empty list without touching the cache.
			if (taskPaneSectionId <= 0)
			{
				return new CoreObjectList<IOutlookTaskPaneSectionConstraint>();
			}

			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			return GetDataSourceCache(dataSourceName).GetOutlookTaskPaneConstraintsForSection(taskPaneSectionId);
		}

		public ICoreObjectList<ITaskPaneSectionUserOverride> GetOutlookTaskPaneSectionOverrides(string dataSourceName)
		{
			return GetDataSourceCache(dataSourceName).GetTaskPaneSectionUserOverrides();
		}

		public ITaskPaneSectionUserOverride GetOutlookTaskPaneSectionOverrideForSection(string dataSourceName, long sectionID)
		{
			// Searches the overrides of all users, so this returns the first override for the
			// section regardless of which user owns it.
			return GetDataSourceCache(dataSourceName).GetTaskPaneSectionUserOverrides().FirstOrDefault(so => so.SectionID == sectionID);
		}

		public ICoreObjectList<ITaskPaneSectionUserOverride> GetOutlookTaskPaneSectionOverrides(ISession session)
		{
			var userOverrides = new CoreObjectList<ITaskPaneSectionUserOverride>();
			foreach (var taskPaneSectionUserOverride in GetDataSourceCache(session.DataSourceName).GetTaskPaneSectionUserOverrides())
			{
				// Keeps only the overrides whose Usernum equals the session user's ID.
				if (taskPaneSectionUserOverride.Usernum == session.UserID)
				{
					userOverrides.Add(taskPaneSectionUserOverride);
				}
			}

			return userOverrides;
		}

		public ITaskPaneSectionUserOverride GetOutlookTaskPaneSectionOverrideForSection(ISession session, long sectionID)
		{
			// Returns null when the session user has no override for the section.
			return GetOutlookTaskPaneSectionOverrides(session).Where(so => so.SectionID == sectionID).FirstOrDefault();
		}

		/// <summary>
		/// Unlike the session overload, this returns the overrides of every user for the section.
		/// </summary>
		public ICoreObjectList<ITaskPaneSectionUserOverride> GetOutlookTaskPaneSectionOverridesForSection(string dataSourceName, long sectionID)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

			var overrides = new CoreObjectList<ITaskPaneSectionUserOverride>();

			foreach (var taskPaneSectionUserOverride in GetDataSourceCache(dataSourceName).GetTaskPaneSectionUserOverrides())
			{
				if (taskPaneSectionUserOverride.SectionID == sectionID)
				{
					overrides.Add(taskPaneSectionUserOverride);
				}
			}

			return overrides;
		}

		/// <summary>
		/// A list of the Global sections that have already been personalized for the given session.
		/// This is principally used to hide the Global section once personalization has been done.
		/// </summary>
		/// <param name="session">Session in question</param>
		/// <returns>List of Global Task Pane Sections that have already been explicitly overridden by sections created from them.</returns>
		public List<long> GetOverriddenGlobalSectionList(ISession session)
		{
			var currentUserId = session.User.ID;
			var overriddenGlobalSections = new List<long>();
			var allSections = GetOutlookTaskPaneSections(session.DataSourceName);

			foreach (var taskPaneSection in allSections)
			{
				if (taskPaneSection.Usernum == currentUserId)
				{
					// A CreatedFromID of 0 marks a section that was not copied from another. If
					// the user has several copies of one global section, its ID appears more than
					// once.
					if (taskPaneSection.CreatedFromID != 0)
					{
						overriddenGlobalSections.Add(taskPaneSection.CreatedFromID);
					}
				}
			}

			return overriddenGlobalSections;
		}
	}
}
