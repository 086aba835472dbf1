using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords
{
    using System;

    using Meldanix.Common;
    using Meldanix.Common.Core;
    using Meldanix.Common.MedicalRecords;
    using Meldanix.Data.Legacy;

    /// <summary>
    /// Collection of ChartNote objects.
    /// </summary>
    public class ChartNoteList : DataObjectList<ChartNote>
    {
        /// <summary>
        /// Gets or sets the number of confidential items filtered from the list.
        /// </summary>
        public long ConfidentialItemsFiltered { get; set; }

        /// <summary>
        /// Filters the list to retain only the charts notes that the current user can access based on the specified privilege.
        /// </summary>
        /// <param name="privilege">The current user's privilege.</param>
        /// <returns>A copy of this list containing only the chart notes that the current user can access based on the privilege.</returns>
        public ChartNoteList FilterBy(MedicalRecordsPrivilegeType privilege)
        {
            ChartNoteList chartNotes = new ChartNoteList();

            // None returns this same list, not a copy, so changes to the result change this list.
            if (privilege == MedicalRecordsPrivilegeType.None)
            {
                chartNotes = this;
            }
            else
            {
                foreach (ChartNote chartNote in this)
                {
                    // Privileges other than the three handled here keep no notes, so the result is
                    // empty.
                    switch (privilege)
                    { 
                        case MedicalRecordsPrivilegeType.Analysis:
                            if (chartNote.HasAnalysisPrivilege)
                            {
                                chartNotes.Add(chartNote);
                            }

                            break;

                        case MedicalRecordsPrivilegeType.Reanalysis:
                            if (chartNote.HasReanalysisPrivilege)
                            {
                                chartNotes.Add(chartNote);
                            }

                            break;

                        case MedicalRecordsPrivilegeType.Coding:
                            if (chartNote.HasCodingPrivilege)
                            {
                                chartNotes.Add(chartNote);
                            }

                            break;
                    }
                }
            }

            return chartNotes;
        }

        /// <summary>
        /// Returns a list of ONLY charts notes that are valid for specified context type.
        /// </summary>
        /// <param name="contextType">A document or chart context type.</param>
        /// <returns>A list of default charts notes for the context and privilege.</returns>
        /// <example>A Document context will only receive chart notes if the current user has Analysis A, Reanalysis RA privileges.</example>
        public ChartNoteList FilterDefaultNoteTypesBy(MedicalRecordsContextType contextType)
        {
            ChartNoteList chartNoteList = new ChartNoteList();

            foreach (ChartNote chartNote in this)
            {
                if (chartNote.Type == ChartNoteType.Default)
                {
                    // Context types not listed drop every Default note; non-Default notes are kept
                    // in every context.
                    switch (contextType)
                    {
                        case MedicalRecordsContextType.ConfigureChart:
                        case MedicalRecordsContextType.StandardSearch:
                        case MedicalRecordsContextType.ClinicalSearch:
                        case MedicalRecordsContextType.Census:
                        case MedicalRecordsContextType.Document:
                            {
                                if (chartNote.HasAnalysisPrivilege || chartNote.HasReanalysisPrivilege)
                                {
                                    chartNoteList.Add(chartNote);
                                }

                                break;
                            }

                        case MedicalRecordsContextType.Coding:
                            {
                                if (chartNote.HasCodingPrivilege)
                                {
                                    chartNoteList.Add(chartNote);
                                }

                                break;
                            }
                    }
                }
                else
                {
                    chartNoteList.Add(chartNote);
                }
            }

            return chartNoteList;
        }

        /// <summary>
        /// Find the chartNote in the collection that is for the specified ChartID.
        /// </summary>
        /// <param name="chartID">The chartID used to locate the correct chartNote.</param>
        /// <returns>A chartnote that matches the chartID.</returns>
        public ChartNote FindForChartID(long chartID)
        {
            // Returns the first note for the chart, or null when none matches.
            return Find((cn) => cn.ChartID == chartID);
        }

        /// <summary>
        /// Removes the chart notes on protected usertabs that current user does not have access to
        /// </summary>
        public void FilterSecureTabChartNotes(Session session)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            ChartNoteList chartNotesToRemove = new ChartNoteList();
            foreach (ChartNote chartNote in this)
            {
                // Notes with no document type (0) are never removed here.
                if (chartNote.DocumentTypeID > 0)
                {
                    UIPreference uiPref = UIPreference.GetUIPreferences(session.DataSourceName).FindForFacilityID(chartNote.FacilityID);

                    // A facility with no UI preference removes the note, as does a document type
                    // the user is not authorized for.
                    if (uiPref == null || !UIPreference.GetAuthorizedDocumentTypes(session, uiPref.ID, session.User.ID).Contains(chartNote.DocumentTypeID))
                    {
                        chartNotesToRemove.Add(chartNote);
                    }
                }
            }
           
            // Removal happens after the loop because removing during the foreach over this list
            // would break the enumeration.
            chartNotesToRemove.Action(chartNote => this.Remove(chartNote));
        }
    }
}
