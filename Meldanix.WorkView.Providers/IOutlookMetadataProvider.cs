/*
 * Declares lookups of Outlook task pane sections, their sub sections, constraints and per-user
 * overrides, each taking a data source name or a session. ClearCache comes from IProviderBase.
 * Section lookups are overloads that narrow by user, by application or by both. Sub-section,
 * constraint and override lookups take the parent section's ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Providers
{
    /// <summary>
    /// The members of OutlookMetadataProvider that its callers use.
    /// </summary>
    public interface IOutlookMetadataProvider : IProviderBase
    {
        ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections(string dataSourceName);
        /// <summary>
        /// Takes the data source name and the user as separate arguments instead of through an
        /// ISession.
        /// </summary>
        ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections(string dataSourceName, IUser user);
        ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSections(ISession session);
        ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSectionsForUserAndApplication(ISession session, long applicationID);
        /// <summary>
        /// Same narrowing as the session overload above, with the user given apart from the data
        /// source name.
        /// </summary>
        ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSectionsForUserAndApplication(string datasourceName, IUser user, long applicationID);
        ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSectionsForApplication(string datasourceName, long applicationID);
        ICoreObjectList<IOutlookTaskPaneSection> GetOutlookTaskPaneSectionsForApplication(ISession session, long applicationID);
        /// <summary>
        /// Takes no section ID; the next method adds one.
        /// </summary>
        ICoreObjectList<IOutlookTaskPaneSubSection> GetOutlookTaskPaneSubSections(string dataSourceName);
        ICoreObjectList<IOutlookTaskPaneSubSection> GetOutlookTaskPaneSubSectionsForSection(string dataSourceName, long sectionID);
        ICoreObjectList<IOutlookTaskPaneSectionConstraint> GetConstraintsForTaskPaneSection(string dataSourceName, long taskPaneSectionId);
        ICoreObjectList<ITaskPaneSectionUserOverride> GetOutlookTaskPaneSectionOverridesForSection(string dataSourceName, long sectionID);
    }
}
