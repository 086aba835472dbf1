using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.Healthcare.Gender;
using Meldanix.Logging;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using SessionUtils = Meldanix.Public.Utility;

namespace Meldanix.Core.MedicalRecords.Facade
{
    using Localization = Meldanix.Localization.Strings;

    /// <summary>
    /// Enhanced utility functions used across MRM modules, e.g. view generation methods
    /// </summary>
    internal class MRMModuleUtilities
    {
        #region Chart View Methods

        /// <summary>
        /// Creates the Chart Encounter View
        /// </summary>
        /// <param name="chart">The Chart that will be used to pull the data for the View</param>
        /// <param name="metaData">A dictionary of Chart Metadata (used to get the DisplayName of the metadata fields)</param>
        /// <returns>Chart Encounter View</returns>
        internal static Element CreateEncounterView(Chart chart, ChartMetaDataList metaData)
        {
            // Rows appear in the order listed here, so reordering this initializer reorders the
            // encounter view. Every metaData.Find result is dereferenced directly, so each of
            // these metadata IDs has to be present in the list.
            ElementList dataItems = new ElementList("dataList")
            {
                CreateViewDataItem(Localization.GetString("STR_RC_PATIENT_NAME"), chart.PatientNameLastFirstMiddle),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Facility).DisplayName, chart.Facility == null ? string.Empty : chart.Facility.Name),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ChartIDNumber).DisplayName, chart.ChartIDNumber),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.HospitalService).DisplayName, chart.Department == null ? string.Empty : chart.Department.Name),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.AdmitType).DisplayName, chart.AdmitType == null ? string.Empty : chart.AdmitType.Name),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.AdmitDate).DisplayName, chart.AdmitDate),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.DischargeDate).DisplayName, chart.DischargeDate),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ServiceDescription).DisplayName, chart.ServiceDescription),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.PatientDisposition).DisplayName, chart.PatientDisposition),
                CreateTotalChargesDataItem(metaData.Find((long)ChartMetaDataIDs.TotalCharges).DisplayName, chart.TotalCharges),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.FinancialClass).DisplayName, chart.FinancialClass),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.AdmitSource).DisplayName, chart.AdmitSource),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Bed).DisplayName, chart.Bed == string.Empty ? Localization.GetString("STR_RC_UNAVAILABLE") : chart.Bed)
            };

            Element view = new Element("view1")
            {
                Properties =
                {
                    { "data", dataItems },
                    { "Name", Localization.GetString("STR_RC_ENCOUNTER") },
                    { "IconId", (long)ViewIconType.Encounter }
                }
            };

            return view;
        }

        /// <summary>
        /// Creates the Chart Patient View
        /// </summary>
        /// <param name="session">Session Object</param>
        /// <param name="chart">The Chart that will be used to pull the data for the View</param>
        /// <param name="metaData">List of ChartMetaData</param>
        /// <returns>Chart Patient View</returns>
        internal static Element CreatePatientView(Session session, Chart chart, ChartMetaDataList metaData)
        {
            ElementList dataItems = new ElementList("dataList");
            // Alerts are loaded up front only to decide whether the deceased row is added further
            // down.
            MPIXMedicalAlertList medicalAlerts = MPIXMedicalAlert.GetMedicalAlerts(session.DataSourceName, chart.MPIID);
            dataItems.Add(CreateViewDataItem(Localization.GetString("STR_RC_PATIENT_NAME"), chart.PatientNameLastFirstMiddle));
            dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.PatientDOB).DisplayName, chart.PatientDOB));

            // The row's label comes from the date-of-death metadata, but its value is only the
            // deceased text, never an actual date. No row is added when no death-indicator alert
            // exists.
            if (medicalAlerts.Where(ma => ma.IsDeathIndicator).HasItems())
            {
                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.DateOfDeath).DisplayName, Localization.GetString("STR_RC_DECEASED")));
            }

            // An unknown gender ID gives a null name through the null-conditional, and that null
            // becomes the row's value.
            dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.PatientGender).DisplayName, GenderProvider.FromID(session.DataSourceName, chart.PatientGender)?.Name));
            dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.PatientSSN).DisplayName, chart.PatientSSN));
            dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.MPINumber).DisplayName, chart.MasterPatientIndexNumber));
            dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.MRNumber).DisplayName, chart.MedicalRecordNumber));
            // Birthplace, addresses and contact rows depend on the linked medical record. Without
            // one, the view ends after the identifier rows.
            if (chart.MedicalRecord != null)
            {
                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Birthplace).DisplayName, chart.MedicalRecord.Birthplace));
                var addresses = PatientAddress.GetAddresses(session.DataSourceName, chart.MPIID);
                // With no addresses, one blank address block is still emitted, so the layout stays
                // stable. It has no address-type row.
                if (addresses.Count() == 0)
                {
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Street).DisplayName, string.Empty));
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.City).DisplayName, string.Empty));
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.State).DisplayName, string.Empty));
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Zip).DisplayName, string.Empty));
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Country).DisplayName, string.Empty));
                }
                else
                {
                    // Each address adds six rows, starting with its type, so two addresses give
                    // twelve rows under repeated labels.
                    foreach (PatientAddress patientAddress in addresses)
                    {
                        dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.AddressType).DisplayName, patientAddress.Type));
                        dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Street).DisplayName, patientAddress.Street));
                        dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.City).DisplayName, patientAddress.City));
                        dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.State).DisplayName, patientAddress.State));
                        dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Zip).DisplayName, patientAddress.Zip));
                        dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.Country).DisplayName, patientAddress.Country));
                    }
                }

                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.EmergencyContact).DisplayName, chart.MedicalRecord.ContactName));
                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.HomePhone).DisplayName, chart.MedicalRecord.HomePhone));
                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.WorkPhone).DisplayName, chart.MedicalRecord.WorkPhone));
            }

            Element view = new Element("view")
            {
                Properties =
                {
                    { "data", dataItems },
                    { "Name", Localization.GetString("STR_RC_PATIENT") },
                    { "IconId", (long)ViewIconType.Patient }
                }
            };

            return view;
        }

        /// <summary>
        /// Creates the Chart DX and Procedure Code View
        /// </summary>
        /// <param name="session">Session Object</param>
        /// <param name="chart">The Chart that will be used to pull the data for the View</param>
        /// <param name="metaData">List of ChartMetaData</param>
        /// <returns>Chart DX and Procedure Code View</returns>
        internal static Element CreateDxProcedureCodeView(Session session, Chart chart, ChartMetaDataList metaData)
        {
            ElementList dataItems = new ElementList("dataList")
            {
                CreateViewDataItem(Localization.GetString("STR_RC_PATIENT_NAME"), chart.PatientNameLastFirstMiddle),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ChartIDNumber).DisplayName, chart.ChartIDNumber)
            };

            // Admitting diagnoses are listed first under a formatted label. All other diagnosis
            // types follow under the plain AdmitDX label. Each group gets a single none row when
            // it is empty.
            var diagnosisList = Diagnosis.GetDiagnoses(session.DataSourceName, chart.ID);
            if (diagnosisList.Any(d => d.Type == DiagnosisType.Admitting))
            {
                foreach (Diagnosis diag in diagnosisList.Where(d => d.Type == DiagnosisType.Admitting))
                {
                    dataItems.Add(CreateViewDataItem(string.Format(Localization.GetString("STR_RC_ADMITTING_DIAGNOSIS_CODE"), metaData.Find((long)ChartMetaDataIDs.AdmitDX).DisplayName), diag.DiagnosisCodeWithDescription));
                }
            }
            else
            {
                dataItems.Add(CreateViewDataItem(string.Format(Localization.GetString("STR_RC_ADMITTING_DIAGNOSIS_CODE"), metaData.Find((long)ChartMetaDataIDs.AdmitDX).DisplayName), Localization.GetString("STR_RC_NONE")));
            }

            if (diagnosisList.Any(d => d.Type != DiagnosisType.Admitting))
            {
                foreach (Diagnosis diag in diagnosisList.Where(d => d.Type != DiagnosisType.Admitting))
                {
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.AdmitDX).DisplayName, diag.DiagnosisCodeWithDescription));
                }
            }
            else
            {
                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.AdmitDX).DisplayName, Localization.GetString("STR_RC_NONE")));
            }

            // This loader takes the whole session, while the diagnosis and procedure loaders take
            // only the data source name.
            var diagnosisRelatedGroups = DiagnosisRelatedGroup.GetDiagnosisRelatedGroups(session, chart.ID);

            if (diagnosisRelatedGroups.Count > 0)
            {
                foreach (DiagnosisRelatedGroup diagnosisRelatedGroup in diagnosisRelatedGroups)
                {
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.DRG).DisplayName, diagnosisRelatedGroup.DiagnosisRelatedCodeWithDescription));
                }
            }
            else
            {
                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.DRG).DisplayName, Localization.GetString("STR_RC_NONE")));
            }

            var proceduresList = Procedure.GetProcedures(session.DataSourceName, chart.ID);

            // Count() on the procedure sequence may enumerate it once before the foreach
            // enumerates it again.
            if (proceduresList.Count() > 0)
            {
                foreach (Procedure proc in proceduresList)
                {
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ProcedureCode).DisplayName, proc.ProcedureCodeWithDescription));
                }
            }
            else
            {
                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ProcedureCode).DisplayName, Localization.GetString("STR_RC_NONE")));
            }

            Element view = new Element("view")
            {
                Properties =
                {
                    { "data", dataItems },
                    { "Name", Localization.GetString("STR_RC_DX_PROCEDURE_CODE") },
                    { "IconId", (long)ViewIconType.DX }
                }
            };

            return view;
        }

        /// <summary>
        /// Creates the Chart Physician Information View
        /// </summary>
        /// <param name="session">Session Object</param>
        /// <param name="chart">The Chart that will be used to pull the data for the View</param>
        /// <param name="metaData">List of ChartMetaData</param>
        /// <returns>Chart Physician Information View</returns>
        internal static Element CreatePhysicianInfoView(Session session, Chart chart, ChartMetaDataList metaData)
        {
            ElementList dataItems = new ElementList("dataList")
            {
                CreateViewDataItem(Localization.GetString("STR_RC_PATIENT_NAME"), chart.PatientNameLastFirstMiddle),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ChartIDNumber).DisplayName, chart.ChartIDNumber),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.AdmittingPhysician).DisplayName, getPhysician(session, chart.AdmittingPhysicianID)),
                CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.AttendingPhysician).DisplayName, getPhysician(session, chart.AttendingPhysicianID))
            };

            // Each consulting physician is looked up again by ID through getPhysician, so every
            // row shows the full name with ID, or an empty string if the lookup fails.
            PhysicianList consultingPhysicians = Physician.GetConsultingPhysicians(session, chart.ID);
            if (consultingPhysicians.Count > 0)
            {
                foreach (Physician consultingPhysician in consultingPhysicians)
                {
                    dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ConsultingPhysician).DisplayName, getPhysician(session, consultingPhysician.ID)));
                }
            }
            else
            {
                // This row always appears, so the view shows the consulting label even when there
                // are none.
                dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ConsultingPhysician).DisplayName, Localization.GetString("STR_RC_UNAVAILABLE")));
            }

            dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.PrimaryCarePhysician).DisplayName, getPhysician(session, chart.PrimaryCarePhysicianID)));
            dataItems.Add(CreateViewDataItem(metaData.Find((long)ChartMetaDataIDs.ReferringPhysician).DisplayName, getPhysician(session, chart.ReferringPhysicianID)));

            Element view = new Element("view")
            {
                Properties =
                {
                    { "data", dataItems },
                    { "Name", Localization.GetString("STR_RC_PHYSICIAN") },
                    { "IconId", (long)ViewIconType.Physician }
                }
            };

            return view;
        }

        /// <summary>
        /// Creates the Special Instructions View
        /// </summary>
        /// <param name="instructions">String containing the special instructions information</param>
        /// <returns>Special Instructions View</returns>
        internal static Element CreateSpecialInstructionsView(string instructions)
        {
            ElementList dataItems = new ElementList("dataList")
            {
                CreateViewDataItem(Localization.GetString("STR_RC_SPECIAL_INSTRUCTIONS"), instructions)
            };

            Element view = new Element("view")
            {
                Properties =
                {
                    { "data", dataItems },
                    { "Name", Localization.GetString("STR_RC_SPECIAL_INSTRUCTIONS") },
                    { "IconId", (long)ViewIconType.SpecialInstructions }
                }
            };

            return view;
        }

        /// <summary>
        /// Returns the formatted physician value from the physician id
        /// </summary>
        /// <param name="session">Session Object</param>
        /// <param name="physicianId">Physician ID</param>
        /// <returns>Formatted Physician Value</returns>
        internal static string getPhysician(Session session, long physicianId)
        {
            // IDs of zero or below mean no physician was assigned and display as unavailable. A
            // positive ID that fails to resolve displays as an empty string instead.
            if (physicianId > 0)
            {
                Physician physician = Physician.FromID(session, physicianId, true);
                if (physician != null)
                    return physician.FullNameWithID;
            }
            else
            {
                return Localization.GetString("STR_RC_UNAVAILABLE");
            }

            return string.Empty;
        }

        /// <summary>
        /// Creates a data item for use in a MRM View
        /// </summary>
        /// <param name="label">Data Label</param>
        /// <param name="value">Data Value</param>
        /// <returns>Data Item</returns>
        internal static Element CreateViewDataItem(string label, string value)
        {
            Element returnValue = new Element("dataItem");
            returnValue.Properties.Add("Label", label);
            returnValue.Properties.Add("Value", value);
            returnValue.Properties.Add("Type", ChartDataType.Text);

            return returnValue;
        }

        /// <summary>
        /// Creates a data item for use in a MRM View
        /// </summary>
        /// <param name="label">Data Label</param>
        /// <param name="value">Data Value</param>
        /// <returns>Data Item</returns>
        internal static Element CreateViewDataItem(string label, DateTime value)
        {
            Element returnValue = new Element("dataItem");
            returnValue.Properties.Add("Label", label);

            // The OnBase null date is shown as an empty value, but the Type stays DateTime, so
            // consumers must accept an empty string in a DateTime row.
            if (BelviZaEmptyTime.IsBelviZaNull(value))
            {
                returnValue.Properties.Add("Value", "");
            }
            else
            {
                returnValue.Properties.Add("Value", value);
            }

            returnValue.Properties.Add("Type", ChartDataType.DateTime);

            return returnValue;
        }

        /// <summary>
        /// Creates a data item for use in a MRM View
        /// </summary>
        /// <param name="label">Data Label</param>
        /// <param name="value">Data Value</param>
        /// <returns>Data Item</returns>
        internal static Element CreateViewDataItem(string label, decimal value)
        {
            Element returnValue = new Element("dataItem");
            returnValue.Properties.Add("Label", label);
            returnValue.Properties.Add("Value", value);
            returnValue.Properties.Add("Type", ChartDataType.Currency);

            return returnValue;
        }

        /// <summary>
        /// Creates a Total Charges data item for use in a MRM View
        /// </summary>
        /// <param name="label">Data Label</param>
        /// <param name="value">Data Value</param>
        /// <returns>Data Item</returns>
        internal static Element CreateTotalChargesDataItem(string label, decimal value)
        {
            Element returnValue = new Element("dataItem");
            returnValue.Properties.Add("Label", label);

            // Zero is treated as no charges recorded. Both Value and Type switch to text so the
            // client does not format the placeholder as currency.
            if (value == 0M)
            {
                returnValue.Properties.Add("Value", Localization.GetString("STR_RC_UNAVAILABLE"));
                returnValue.Properties.Add("Type", ChartDataType.Text);
            }
            else
            {
                returnValue.Properties.Add("Value", value);
                returnValue.Properties.Add("Type", ChartDataType.Currency);
            }

            return returnValue;
        }

        #endregion Chart View Methods

        #region PatientLocationHistory Methods

        /// <summary>
        /// Compiles a change log into changes segregated by their history sets.
        /// </summary>
        /// <param name="changeList">The change log, as provided by GetPatientLocationChanges</param>
        /// <returns>A sorted list of the points in time at which each history set's changes occurred</returns>
        internal static SortedDictionary<long, List<PatientLocationHistoryChange>> compileChangeGroups(PatientLocationHistoryChangeList changeList)
        {
            // Keys are history-set numbers, and SortedDictionary enumerates them in ascending
            // order. Within a set, changes keep the order of the input log.
            SortedDictionary<long, List<PatientLocationHistoryChange>> changeGroups = new SortedDictionary<long, List<PatientLocationHistoryChange>>();

            foreach (var plhc in changeList)
            {
                if (!changeGroups.ContainsKey(plhc.HistorySet))
                {
                    changeGroups.Add(plhc.HistorySet, new List<PatientLocationHistoryChange>());
                    changeGroups[plhc.HistorySet].Add(plhc);
                }
                else
                {
                    changeGroups[plhc.HistorySet].Add(plhc);
                }
            }

            return changeGroups;
        }

        /// <summary>
        /// Performs reversing of changes to a census based on specific change sets.
        /// </summary>
        /// <param name="currentCensus">Census to go back/forwards from</param>
        /// <param name="changeGroups">Changes to apply to the census</param>
        /// <returns>A list of censuses with each successive entry having undone one set of changes</returns>
        internal static PatientLocationHistoryList applyChangeGroups(PatientLocationHistory currentCensus, SortedDictionary<long, List<PatientLocationHistoryChange>> changeGroups)
        {
            //We want to undo stuff farthest in the past, last. The enumerator for a SortedDictionary will naturally go from the past to the future, though. That means that stuff we wish to apply first, currently, lays latest in the list.
            //Because of this, we will insert things back-to-front
            var sortedCensus = new PatientLocationHistoryList();
            // Entry 0 is always the current census, so the result has one more entry than there
            // are change groups. An empty dictionary returns just the current census.
            sortedCensus.Add(currentCensus);
            //To help, we can have something like a stack to hold all the lists of changes.
            Stack<List<PatientLocationHistoryChange>> changeStack = new Stack<List<PatientLocationHistoryChange>>();
            foreach (List<PatientLocationHistoryChange> changes in changeGroups.Values)
            {
                changeStack.Push(changes);
            }
            //Now, for each set of changes, we will update all fields modified, and mark when each latest, current change was made.
            foreach (List<PatientLocationHistoryChange> changes in changeStack)
            {
                // Each version is copied from the previous entry, so the effects of one group
                // carry into every later entry in the list.
                PatientLocationHistory nextVersionOfCensus = new PatientLocationHistory(sortedCensus[sortedCensus.Count - 1]);

                foreach (PatientLocationHistoryChange change in changes)
                {
                    // Fields other than facility, room, bed and unit are ignored, but they still
                    // update the Date below.
                    switch (change.Field)
                    {
                        case ChartMetaDataType.Facility:
                            nextVersionOfCensus.Facility = change.Value;
                            break;

                        case ChartMetaDataType.Room:
                            nextVersionOfCensus.Room = change.Value;
                            break;

                        case ChartMetaDataType.Bed:
                            nextVersionOfCensus.Bed = change.Value;
                            break;

                        case ChartMetaDataType.Unit:
                            nextVersionOfCensus.Unit = change.Value;
                            break;
                    }
                    // The Date ends up as the date of the last change in the group's list order,
                    // not necessarily the latest date.
                    nextVersionOfCensus.Date = change.Date;
                }
                sortedCensus.Add(nextVersionOfCensus);
            }

            return sortedCensus;
        }

        #endregion PatientLocationHistory Methods
    }
}
