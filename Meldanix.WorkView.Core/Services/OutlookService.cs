/*
 * Manages four kinds of Outlook task pane configuration records: sections, subsections, section
 * constraints and per-user section overrides. Each kind follows the same sequence. A
 * Create...Instance method wraps a new, empty data object in a DTO bound to the given data source
 * name. The matching Insert method then assigns a newly generated key and writes the record, while
 * Update and Delete hand the object unchanged to the matching OutlookDataAccess method. Only the
 * Insert methods read the session, and only for its DataSourceName, which picks the key
 * generator's data source.
 */
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Data;
using Meldanix.WorkView;
using Meldanix;
using Meldanix.Types;
using Meldanix.Core;
using FenteLor;
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Services
{
    internal class OutlookService : IOutlookService
    {
        private readonly IDataAccessFacade _dataAccess;
        private readonly IProviderAccessPrivate _providerAccess;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly ICoreAbsStrings _coreAbsStrings;

        public OutlookService(IDataAccessFacade dataAccess,
                              IProviderAccessPrivate providerAccess,
                              IDataObjectHelper dataObjectHelper,
                              ICoreAbsStrings coreAbsStrings)
        {
            Guard.VerifyArgumentNotNull(dataAccess, nameof(dataAccess));
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));

            _dataAccess = dataAccess;
            _providerAccess = providerAccess;
            _dataObjectHelper = dataObjectHelper;
            _coreAbsStrings = coreAbsStrings;
        }

        /// <summary>
        /// Passed to the section, subsection and constraint DTOs. The user override DTO is built
        /// without it.
        /// </summary>
        private IDataObjectHelper DataObjectHelper => _dataObjectHelper;
        /// <summary>
        /// Resolved from the facade on each access, so every call reaches whatever Outlook data
        /// access the facade currently exposes.
        /// </summary>
        private IOutlookDataAccess OutlookDataAccess => _dataAccess.OutlookDataAccess;

        public IOutlookTaskPaneSection CreateTaskPaneSectionInstance(string dataSourceName)
        {
            rmotpsection outlookTaskPaneSectionDO = new rmotpsection();

            // Sections are the only DTOs that also receive the localized strings provider.
            IOutlookTaskPaneSection outlookTaskPaneSectionDTO = new OutlookTaskPaneSection(dataSourceName, outlookTaskPaneSectionDO, DataObjectHelper, _coreAbsStrings);

            return outlookTaskPaneSectionDTO;
        }

        public void InsertSection(ISession session, IOutlookTaskPaneSection section)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(section, nameof(section));

            // The key is generated for the session's data source, not the data source name the DTO
            // was created with. It overwrites any ID the section already has, so inserting the
            // same object twice gives it a new key each time.
            section.ID = KeyGenerator.GenerateKey<rmkey>(session.DataSourceName, rmotpsection.TableName);

            OutlookDataAccess.InsertSection(section);
        }

        public void UpdateSection(ISession session, IOutlookTaskPaneSection section)
        {
            Guard.VerifyArgumentNotNull(section, nameof(section));

            // The section must already hold the ID it received on insert, because no key is
            // assigned here.
            OutlookDataAccess.UpdateSection(section);
        }

        public void DeleteSection(ISession session, IOutlookTaskPaneSection section)
        {
            Guard.VerifyArgumentNotNull(section, nameof(section));

            OutlookDataAccess.DeleteSection(section);
        }


        public IOutlookTaskPaneSubSection CreateTaskPaneSubSectionInstance(string dataSourceName)
        {
            rmotpsubsection outlookTaskPaneSubSectionDO = new rmotpsubsection();

            IOutlookTaskPaneSubSection outlookTaskPaneSubSectionDTO = new OutlookTaskPaneSubSection(dataSourceName, outlookTaskPaneSubSectionDO, DataObjectHelper);

            return outlookTaskPaneSubSectionDTO;
        }

        public void InsertSubSection(ISession session, IOutlookTaskPaneSubSection subSection)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(subSection, nameof(subSection));

            // Keyed by the subsection table name, so subsection IDs are requested separately from
            // section IDs.
            subSection.ID = KeyGenerator.GenerateKey<rmkey>(session.DataSourceName, rmotpsubsection.TableName);

            OutlookDataAccess.InsertSubSection(subSection);
        }

        public void UpdateSubSection(ISession session, IOutlookTaskPaneSubSection subSection)
        {
            Guard.VerifyArgumentNotNull(subSection, nameof(subSection));

            // Update and delete rely on the subsection's existing ID.
            OutlookDataAccess.UpdateSubSection(subSection);
        }

        public void DeleteSubSection(ISession session, IOutlookTaskPaneSubSection subSection)
        {
            Guard.VerifyArgumentNotNull(subSection, nameof(subSection));

            OutlookDataAccess.DeleteSubSection(subSection);
        }


        public IOutlookTaskPaneSectionConstraint CreateSectionConstraintInstance(string dataSourceName)
        {
            rmotpsectionconstraint outlookTaskPaneSectionConstraintDO = new rmotpsectionconstraint();

            // A constraint DTO gets the data object helper but, unlike a section, no localized
            // strings.
            IOutlookTaskPaneSectionConstraint outlookTaskPaneSectionConstraintDTO = new OutlookTaskPaneSectionConstraint(dataSourceName, outlookTaskPaneSectionConstraintDO, DataObjectHelper);

            return outlookTaskPaneSectionConstraintDTO;
        }

        public void InsertSectionConstraint(ISession session, IOutlookTaskPaneSectionConstraint sectionConstraint)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(sectionConstraint, nameof(sectionConstraint));

            // Keyed by the constraint table name under the session's data source, replacing any
            // existing ID before the insert.
            sectionConstraint.ID = KeyGenerator.GenerateKey<rmkey>(session.DataSourceName, rmotpsectionconstraint.TableName);

            OutlookDataAccess.InsertSectionConstraint(sectionConstraint);
        }

        public void UpdateSectionConstraint(ISession session, IOutlookTaskPaneSectionConstraint sectionConstraint)
        {
            Guard.VerifyArgumentNotNull(sectionConstraint, nameof(sectionConstraint));

            OutlookDataAccess.UpdateSectionConstraint(sectionConstraint);
        }

        public void DeleteSectionConstraint(ISession session, IOutlookTaskPaneSectionConstraint sectionConstraint)
        {
            Guard.VerifyArgumentNotNull(sectionConstraint, nameof(sectionConstraint));

            OutlookDataAccess.DeleteSectionConstraint(sectionConstraint);
        }


        public ITaskPaneSectionUserOverride CreateTaskPaneSectionOverrideInstance(string dataSourceName)
        {
            rmotpsectionuseroverrides outlookTaskPaneSectionConstraintDO = new rmotpsectionuseroverrides();

            // Built from the data source name and data object only.
            ITaskPaneSectionUserOverride outlookTaskPaneSectionConstraintDTO = new TaskPaneSectionUserOverride(dataSourceName, outlookTaskPaneSectionConstraintDO);

            return outlookTaskPaneSectionConstraintDTO;
        }

        public void InsertSectionOverride(ISession session, ITaskPaneSectionUserOverride sectionOverride)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(sectionOverride, nameof(sectionOverride));

            // Keyed by the user overrides table name. As with the other Insert methods, the new ID
            // is set before the data access call.
            sectionOverride.ID = KeyGenerator.GenerateKey<rmkey>(session.DataSourceName, rmotpsectionuseroverrides.TableName);

            OutlookDataAccess.InsertSectionOverride(sectionOverride);
        }

        public void UpdateSectionOverride(ISession session, ITaskPaneSectionUserOverride sectionOverride)
        {
            Guard.VerifyArgumentNotNull(sectionOverride, nameof(sectionOverride));

            OutlookDataAccess.UpdateSectionOverride(sectionOverride);
        }

        public void DeleteSectionOverride(ISession session, ITaskPaneSectionUserOverride sectionOverride)
        {
            Guard.VerifyArgumentNotNull(sectionOverride, nameof(sectionOverride));

            OutlookDataAccess.DeleteSectionOverride(sectionOverride);
        }

        /// <summary>
        /// Clears cached user data for this session through the provider's data source cache.
        /// </summary>
        private void FlushUserCache(ISession session)
        {
            _providerAccess.DataSourceCacheProvider.ClearUserCache(session);
        }
    }
}
