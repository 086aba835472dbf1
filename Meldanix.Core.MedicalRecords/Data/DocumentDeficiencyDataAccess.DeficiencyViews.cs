/*
 * Builds and runs the queries behind the deficiency views. Each view method chains joins from
 * docdeficiency to related tables, adds filters for control system, physician, status and (outside
 * the Epic query) chart status, sorts by HOURSTILLSUSPEN ascending and returns the result of
 * NewDataOperation().SelectList. The four view methods share one physician rule: a lone resident
 * is matched on RESASSIGNEDNUM with status 1. Otherwise each physician that passes the proxy or
 * rights check is ORed into a PHYSASSIGNEDNUM clause, and an empty list comes back when none pass.
 * The private static helpers take the caller's docdeficiency JoinTable so their conditions refer
 * to the same joined table. GetDocumentDeficienciesForChart instead runs a prepared query and
 * builds each DocumentDeficiency by hand.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal partial class DocumentDeficiencyDataAccess : DataAccessBase
    {
        /// <summary>
        /// Retrieves all deficiencies for physicians on charts controlled by Epic.
        /// </summary>
        /// <param name="physicians">Logged in physicians or physician's user num for floor edit security.</param>
        /// <param name="isProxy">True if those physicians have proxy rights.</param>
        /// <returns>List of document deficiencies.</returns>
        internal DocumentDeficiencyList GetEpicDeficiencyViewDeficiencies(PhysicianList physicians, bool isProxy)
        {
            // The chain starts with an inner join to delinquencylevel on DELINQLEVEL, so a
            // deficiency whose level has no delinquencylevel row is dropped. All docdeficiency
            // columns are selected, plus the level abbreviation and color.
            JoinTable jDocDeficiency = new JoinTable(typeof(docdeficiency));
            JoinTable jDeliquencyLevel = new JoinTable(typeof(delinquencylevel));
            Join join = new Join(jDocDeficiency, jDeliquencyLevel, JoinType.Inner);
            join.Condition.Add(jDocDeficiency[docdeficiency.Columns.DELINQLEVEL], jDeliquencyLevel[delinquencylevel.Columns.DELINQLEVEL]);
            join.AddSelectColumns(jDocDeficiency.Columns);
            join.AddSelectColumn(jDeliquencyLevel[delinquencylevel.Columns.LEVELABBREVNAME]);
            join.AddSelectColumn(jDeliquencyLevel[delinquencylevel.Columns.DELINQLEVELCOLOR]);

            // An inner join to chart on CHTNUM supplies the patient and chart identifiers. Chart
            // is also the table whose MRCONTROLSYS is filtered to Epic below.
            JoinTable jChart = new JoinTable(typeof(chart));
            Join join1 = new Join(join, jChart, JoinType.Inner);
            join1.Condition.Add(jDocDeficiency[docdeficiency.Columns.CHTNUM], jChart[chart.Columns.CHTNUM]);
            join1.AddSelectColumn(jChart[chart.Columns.CHTIDNUMBER]);
            join1.AddSelectColumn(jChart[chart.Columns.MEDRECNUMBER]);
            join1.AddSelectColumn(jChart[chart.Columns.MPINUMBER]);
            join1.AddSelectColumn(jChart[chart.Columns.FACILITYNUM]);
            join1.AddSelectColumn(jChart[chart.Columns.PTFIRSTNAME]);
            join1.AddSelectColumn(jChart[chart.Columns.PTLASTNAME]);
            join1.AddSelectColumn(jChart[chart.Columns.DISCHARGEDATE]);

            JoinTable jPhysicians = new JoinTable(typeof(physicianinfo));
            // A left outer join keeps deficiencies whose RESASSIGNEDNUM has no physicianinfo row;
            // FULLPHYSNAME is then null for them rather than the row being lost.
            Join join2 = new Join(join1, jPhysicians, JoinType.LeftOuter);
            join2.Condition.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], jPhysicians[physicianinfo.Columns.USERNUM]);
            join2.AddSelectColumn(jPhysicians[physicianinfo.Columns.FULLPHYSNAME]);

            JoinTable jItemData = new JoinTable(typeof(chartxitemdata));
            // The inner join to chartxitemdata on ITEMNUM adds RELATEDITEMNUM. A deficiency whose
            // item has several chartxitemdata rows appears once per row, and one with none is
            // excluded.
            Join join3 = new Join(join2, jItemData, JoinType.Inner);
            //add this select
            join3.AddSelectColumn(jItemData[chartxitemdata.Columns.RELATEDITEMNUM]);
            //add condition
            join3.Condition.Add(jDocDeficiency[docdeficiency.Columns.ITEMNUM], jItemData[chartxitemdata.Columns.ITEMNUM]);

            JoinWhereClause whereClause = new JoinWhereClause();
            // A lone resident skips the rights check entirely: only status-1 deficiencies assigned
            // to that resident through RESASSIGNEDNUM are kept. Two or more physicians take the
            // else branch even if one of them is a resident. An empty list also takes the else
            // branch and ends at the IsEmpty check.
            if (physicians.Count == 1 && physicians[0].IsResident)
            {
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], 1);
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], physicians[0].UserID);
            }
            else
            {
                JoinWhereClause physiciansWhereClause = new JoinWhereClause();
                // With several physicians, one who fails the rights check is simply skipped. Only
                // when exactly one physician is passed does a failed check return an empty list at
                // once, before any query runs.
                foreach (Physician physician in physicians)
                {
                    // Because || short-circuits, HasFullRightsForPhysician runs only when isProxy
                    // is false. Each allowed physician appends an Or condition; for example,
                    // allowed users 10 and 12 give PHYSASSIGNEDNUM = 10 OR PHYSASSIGNEDNUM = 12.
                    if (isProxy || HasFullRightsForPhysician(physician.UserID))
                    {
                        physiciansWhereClause.Add(jDocDeficiency[docdeficiency.Columns.PHYSASSIGNEDNUM], physician.UserID, Connector.Or);
                    }
                    else if (physicians.Count == 1)
                    {
                        // don't have rights for single physician, return empty list
                        return new DocumentDeficiencyList();
                    }

                }
                // If no physician passed the rights check, an empty list is returned.
                if (physiciansWhereClause.IsEmpty)
                    return new DocumentDeficiencyList();
                // The physician matches are added as one nested clause rather than one by one, so
                // the Or-ed PHYSASSIGNEDNUM conditions form a single entry of the outer where
                // clause.
                whereClause.Add(physiciansWhereClause);

                //The second branch of this OR statement is intended to be part of the AND statement from the first OR branch; separate OR applied below due to irremovable OR condition (comes from Transcription wards in access)
                if(ResidentOnlyAccessDays > 0)
                {
                    // When ResidentOnlyAccessDays is positive, the status filter widens into four
                    // Or-ed alternatives. They are deficiencies that are not ResidentTranscription
                    // in status 1 or 6, plus the dual, accepted-dual and transcription sets from
                    // the helper methods, each built on the same docdeficiency table.
                    JoinWhereClause residentDaysWhereClause = new JoinWhereClause();
                    residentDaysWhereClause.Add(getNonTranscriptionDeficiencies(jDocDeficiency));
                    residentDaysWhereClause.Add(GetDualTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    residentDaysWhereClause.Add(getAcceptedDualTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    residentDaysWhereClause.Add(getTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    whereClause.Add(residentDaysWhereClause);
                }
                else
                {
                    // Otherwise any deficiency type qualifies, but its status must be 1 or 6.
                    whereClause.Add(getDeficiencyStatus(jDocDeficiency));
                }
            }
            JoinWhereClause whereClause2 = new JoinWhereClause();
            // This filter is added after both branches, so it applies to the single-resident case
            // too. Only charts whose chart.MRCONTROLSYS equals the Epic enum value, converted to
            // Int64, are returned.
            whereClause2.Add(jChart[chart.Columns.MRCONTROLSYS], Convert.ToInt64(MedicalControlSystem.Epic));
            whereClause.Add(whereClause2);

            JoinOrderClause orderClause = new JoinOrderClause();
            // Rows come back with the smallest HOURSTILLSUSPEN value first.
            orderClause.Add(jDocDeficiency[docdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            // join3 is passed because it is the outermost join and so carries every table and
            // selected column added above; passing an inner join would lose the later tables.
            return NewDataOperation().SelectList<DocumentDeficiencyList>(join3, whereClause, orderClause);
        }


        /// <summary>
        /// Retrieves all deficiencies.
        /// </summary>
        /// <param name="physicians">Logged in physicians</param>
        /// <param name="documentTypeID">Document Type ID that should be returned</param>
        /// <param name="isProxy">true if those physicians have proxy rights</param>
        /// <returns></returns>
        internal DocumentDeficiencyList GetDeficiencyViewDeficiencies(PhysicianList physicians, long documentTypeID, bool isProxy)
        {
            // The inner join to itemdata on ITEMNUM exists so the document type can be filtered
            // through ITEMTYPENUM. No itemdata columns are selected.
            JoinTable jDocDeficiency = new JoinTable(typeof(docdeficiency));
            JoinTable jItemData = new JoinTable(typeof(itemdata));
            Join join = new Join(jDocDeficiency, jItemData, JoinType.Inner);
            join.Condition.Add(jDocDeficiency[docdeficiency.Columns.ITEMNUM], jItemData[itemdata.Columns.ITEMNUM]);
            join.AddSelectColumns(jDocDeficiency.Columns);

            JoinTable jDeliquencyLevel = new JoinTable(typeof(delinquencylevel));
            // Despite its name, this is the second join in the chain. join2 below wraps it and is
            // the join that is executed.
            Join join3 = new Join(join, jDeliquencyLevel, JoinType.Inner);
            join3.AddSelectColumn(jDeliquencyLevel[delinquencylevel.Columns.LEVELABBREVNAME]);
            join3.AddSelectColumn(jDeliquencyLevel[delinquencylevel.Columns.DELINQLEVELCOLOR]);
            join3.Condition.Add(jDocDeficiency[docdeficiency.Columns.DELINQLEVEL], jDeliquencyLevel[delinquencylevel.Columns.DELINQLEVEL]);


            //get chart status
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            // The inner join to chartanalysis on CHTNUM supplies CHTSTATUS for the result and the
            // status and control-system filters. Deficiencies whose chart has no chartanalysis row
            // are excluded.
            Join join2 = new Join(join3, jChartAnalysis, JoinType.Inner);
            join2.AddSelectColumn(jChartAnalysis[chartanalysis.Columns.CHTSTATUS]);
            join2.Condition.Add(jDocDeficiency[docdeficiency.Columns.CHTNUM], jChartAnalysis[chartanalysis.Columns.CHTNUM]);

            JoinWhereClause whereClause = new JoinWhereClause();
            // documentTypeID is compared with itemdata.ITEMTYPENUM, not with any docdeficiency
            // column.
            whereClause.Add(jItemData[itemdata.Columns.ITEMTYPENUM], documentTypeID);

            //check chart status
            JoinWhereClause chartStatusWhereClause = new JoinWhereClause();
            // A chart qualifies when CHTSTATUS is -22 or 22. The pair is kept in its own nested
            // clause so its Or stays separate from the other filters.
            chartStatusWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], -22);
            chartStatusWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], 22, Connector.Or);
            whereClause.Add(chartStatusWhereClause);

            // This is the same single-resident shortcut as the Epic query: status 1 and a
            // RESASSIGNEDNUM match, with no rights check.
            if (physicians.Count == 1 && physicians[0].IsResident)
            {
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], 1);
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], physicians[0].UserID);
            }
            else
            {
                JoinWhereClause physiciansWhereClause = new JoinWhereClause();
                foreach (Physician physician in physicians)
                {
                    if (isProxy || HasFullRightsForPhysician(physician.UserID))
                    {
                        physiciansWhereClause.Add(jDocDeficiency[docdeficiency.Columns.PHYSASSIGNEDNUM], physician.UserID, Connector.Or);
                    }
                    else if (physicians.Count == 1)
                    {
                        // don't have rights for single physician, return empty list
                        return new DocumentDeficiencyList();
                    }

                }
                // This is reached when the list is empty or every physician failed the rights
                // check. Returning here means the query never runs without a physician condition.
                if (physiciansWhereClause.IsEmpty)
                    return new DocumentDeficiencyList();
                whereClause.Add(physiciansWhereClause);

                //check if document is Resident Signature
                bool bDocIsResidentSignature = (MedicalRecordsDocumentType.GetResidentSignatureDocumentType(DataSourceName, documentTypeID) != null);

                //check if only trans deficiencies should be returned based on resident access days
                //The second branch of this OR statement is intended to be part of the AND statement from the first OR branch; separate OR applied below due to irremovable OR condition (comes from Transcription wards in access)
                if (ResidentOnlyAccessDays > 0 & bDocIsResidentSignature)
                {
                    // The widened status set applies only when ResidentOnlyAccessDays is positive
                    // and GetResidentSignatureDocumentType finds a resident-signature type for
                    // documentTypeID. That lookup runs on every non-resident call, because it is
                    // evaluated before the test. Unlike the Epic query, the transcription set is
                    // not included, leaving three Or-ed alternatives.
                    JoinWhereClause tranDeficiencyStatus = new JoinWhereClause();
                    tranDeficiencyStatus.Add(getNonTranscriptionDeficiencies(jDocDeficiency));
                    tranDeficiencyStatus.Add(GetDualTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    tranDeficiencyStatus.Add(getAcceptedDualTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    whereClause.Add(tranDeficiencyStatus);
                }
                else
                {
                    // Otherwise the status must be 1 or 6, whatever the document type.
                    whereClause.Add(getDeficiencyStatus(jDocDeficiency));
                }
            }

            JoinWhereClause whereClause2 = new JoinWhereClause();
            // The non-Epic views read MRCONTROLSYS from chartanalysis and require MRMS, whereas
            // the Epic query reads it from chart.
            whereClause2.Add(jChartAnalysis[chartanalysis.Columns.MRCONTROLSYS], Convert.ToInt64(MedicalControlSystem.MRMS));
            JoinOrderClause orderClause = new JoinOrderClause();
            orderClause.Add(jDocDeficiency[docdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            whereClause.Add(whereClause2);

            // join2 is the outermost join here, so it carries itemdata, delinquencylevel and
            // chartanalysis.
            return NewDataOperation().SelectList<DocumentDeficiencyList>(join2, whereClause, orderClause);
        }


        /// <summary>
        /// Retrieves all deficiencies.
        /// </summary>
        /// <param name="physicians">Logged in physicians</param>
        /// <param name="deficiencyType">Deficiency type that should be returned</param>
        /// <param name="isProxy">true if those physicians have proxy rights</param>
        /// <returns></returns>
        internal DocumentDeficiencyList GetDeficiencyViewDeficiencies(PhysicianList physicians, DeficiencyType deficiencyType, bool isProxy)
        {

            // This uses the same docdeficiency and delinquencylevel base as the Epic query. There
            // is no itemdata join, so results span all document types.
            JoinTable jDocDeficiency = new JoinTable(typeof(docdeficiency));
            JoinTable jDeliquencyLevel = new JoinTable(typeof(delinquencylevel));
            Join join = new Join(jDocDeficiency, jDeliquencyLevel, JoinType.Inner);
            join.Condition.Add(jDocDeficiency[docdeficiency.Columns.DELINQLEVEL], jDeliquencyLevel[delinquencylevel.Columns.DELINQLEVEL]);
            join.AddSelectColumns(jDocDeficiency.Columns);
            join.AddSelectColumn(jDeliquencyLevel[delinquencylevel.Columns.LEVELABBREVNAME]);
            join.AddSelectColumn(jDeliquencyLevel[delinquencylevel.Columns.DELINQLEVELCOLOR]);


            JoinTable jChart = new JoinTable(typeof(chart));
            // The chart join adds patient name, facility and discharge date. Unlike the Epic
            // query, MEDRECNUMBER, MPINUMBER and the assigned physician's name are not selected.
            Join join2 = new Join(join, jChart, JoinType.Inner);
            join2.Condition.Add(jDocDeficiency[docdeficiency.Columns.CHTNUM], jChart[chart.Columns.CHTNUM]);
            join2.AddSelectColumn(jChart[chart.Columns.CHTIDNUMBER]);
            join2.AddSelectColumn(jChart[chart.Columns.FACILITYNUM]);
            join2.AddSelectColumn(jChart[chart.Columns.PTFIRSTNAME]);
            join2.AddSelectColumn(jChart[chart.Columns.PTLASTNAME]);
            join2.AddSelectColumn(jChart[chart.Columns.DISCHARGEDATE]);

            //get chart status
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            // The chartanalysis join provides CHTSTATUS for the status filter and MRCONTROLSYS for
            // the MRMS restriction.
            Join join3 = new Join(join2, jChartAnalysis, JoinType.Inner);
            join3.AddSelectColumn(jChartAnalysis[chartanalysis.Columns.CHTSTATUS]);
            join3.Condition.Add(jDocDeficiency[docdeficiency.Columns.CHTNUM], jChartAnalysis[chartanalysis.Columns.CHTNUM]);

            //check chart status
            JoinWhereClause whereClause = new JoinWhereClause();
            JoinWhereClause chartStatusWhereClause = new JoinWhereClause();
            chartStatusWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], -22);
            chartStatusWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], 22, Connector.Or);
            whereClause.Add(chartStatusWhereClause);

            // AllTranscription is not compared as a stored DFCYTYPE value; it expands into
            // DFCYTYPE equal to Transcription or DualTranscription. Any other value is matched
            // exactly, so passing Transcription alone excludes DualTranscription rows.
            if (deficiencyType == DeficiencyType.AllTranscription)
            {
                JoinWhereClause tranTypeWhereClause = new JoinWhereClause();
                tranTypeWhereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], Convert.ToInt32(DeficiencyType.Transcription));
                tranTypeWhereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], Convert.ToInt32(DeficiencyType.DualTranscription), Connector.Or);
                whereClause.Add(tranTypeWhereClause);
            }
            else
            {
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], (int)deficiencyType);
            }

            // A lone resident again gets status 1 and RESASSIGNEDNUM filtering, on top of the type
            // and chart-status filters above.
            if (physicians.Count == 1 && physicians[0].IsResident)
            {
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], 1);
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], physicians[0].UserID);
            }
            else
            {
                JoinWhereClause physiciansWhereClause = new JoinWhereClause();
                foreach (Physician physician in physicians)
                {
                    if (isProxy || HasFullRightsForPhysician(physician.UserID))
                    {
                        physiciansWhereClause.Add(jDocDeficiency[docdeficiency.Columns.PHYSASSIGNEDNUM], physician.UserID, Connector.Or);
                    }
                    else if (physicians.Count == 1)
                    {
                        // don't have rights for single physician, return empty list
                        return new DocumentDeficiencyList();
                    }

                }

                // No physician passed the rights check, so an empty list is returned without
                // querying.
                if (physiciansWhereClause.IsEmpty)
                    return new DocumentDeficiencyList();
                whereClause.Add(physiciansWhereClause);

                //check if only trans deficiencies should be returned based on resident access days
                //The second branch of this OR statement is intended to be part of the AND statement from the first OR branch; separate OR applied below due to irremovable OR condition (comes from Transcription wards in access)
                bool bTranDeficiency = (deficiencyType == DeficiencyType.ResidentTranscription);
                // Only a ResidentTranscription request with a positive ResidentOnlyAccessDays uses
                // the widened set of dual, accepted-dual and transcription alternatives. The
                // non-transcription branch is left out because DFCYTYPE is already fixed to
                // ResidentTranscription, so it could never match.
                if (ResidentOnlyAccessDays > 0 & bTranDeficiency)
                {
                    JoinWhereClause tranDeficiencyStatus = new JoinWhereClause();
                    tranDeficiencyStatus.Add(GetDualTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    tranDeficiencyStatus.Add(getAcceptedDualTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    tranDeficiencyStatus.Add(getTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    whereClause.Add(tranDeficiencyStatus);
                }
                else
                {
                    // Every other request keeps the plain status rule of 1 or 6.
                    whereClause.Add(getDeficiencyStatus(jDocDeficiency));
                }
            }

            JoinWhereClause whereClause2 = new JoinWhereClause();
            // Results are limited to MRMS-controlled charts; this is added last, after the
            // physician and status logic.
            whereClause2.Add(jChartAnalysis[chartanalysis.Columns.MRCONTROLSYS], Convert.ToInt64(MedicalControlSystem.MRMS));
            whereClause.Add(whereClause2);

            JoinOrderClause orderClause = new JoinOrderClause();
            orderClause.Add(jDocDeficiency[docdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            // join3 is the outermost join here, carrying chart and chartanalysis.
            return NewDataOperation().SelectList<DocumentDeficiencyList>(join3, whereClause, orderClause);
        }


        /// <summary>
        /// Retrieves all deficiencies.
        /// </summary>
        /// <param name="physicians">Logged in physicians</param>
        /// <param name="documentTypeID">Document Type ID that should be returned</param>
        /// <param name="deficiencyType">Deficiency type that should be returned</param>
        /// <param name="isProxy">true if those physicians have proxy rights</param>
        /// <returns></returns>
        internal DocumentDeficiencyList GetDeficiencyViewDeficiencies(PhysicianList physicians, long documentTypeID, DeficiencyType deficiencyType, bool isProxy)
        {
            // This combines both other overloads: the itemdata join filters by document type and
            // DFCYTYPE filters by deficiency type, so a row must pass both.
            JoinTable jDocDeficiency = new JoinTable(typeof(docdeficiency));
            JoinTable jItemData = new JoinTable(typeof(itemdata));
            Join join = new Join(jDocDeficiency, jItemData, JoinType.Inner);
            join.Condition.Add(jDocDeficiency[docdeficiency.Columns.ITEMNUM], jItemData[itemdata.Columns.ITEMNUM]);
            join.AddSelectColumns(jDocDeficiency.Columns);

            JoinTable jDeliquencyLevel = new JoinTable(typeof(delinquencylevel));
            Join join3 = new Join(join, jDeliquencyLevel, JoinType.Inner);
            join3.AddSelectColumn(jDeliquencyLevel[delinquencylevel.Columns.LEVELABBREVNAME]);
            join3.AddSelectColumn(jDeliquencyLevel[delinquencylevel.Columns.DELINQLEVELCOLOR]);
            join3.Condition.Add(jDocDeficiency[docdeficiency.Columns.DELINQLEVEL], jDeliquencyLevel[delinquencylevel.Columns.DELINQLEVEL]);


            //get chart status
            JoinTable jChartAnalysis = new JoinTable(typeof(chartanalysis));
            Join join2 = new Join(join3, jChartAnalysis, JoinType.Inner);
            join2.AddSelectColumn(jChartAnalysis[chartanalysis.Columns.CHTSTATUS]);
            join2.Condition.Add(jDocDeficiency[docdeficiency.Columns.CHTNUM], jChartAnalysis[chartanalysis.Columns.CHTNUM]);

            JoinWhereClause whereClause = new JoinWhereClause();
            // The document type is matched through itemdata.ITEMTYPENUM, as in the two-argument
            // document-type overload.
            whereClause.Add(jItemData[itemdata.Columns.ITEMTYPENUM], documentTypeID);

            //check chart status
            JoinWhereClause chartStatusWhereClause = new JoinWhereClause();
            chartStatusWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], -22);
            chartStatusWhereClause.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], 22, Connector.Or);
            whereClause.Add(chartStatusWhereClause);

            // AllTranscription expands to Transcription or DualTranscription, as in the
            // deficiency-type overload.
            if (deficiencyType == DeficiencyType.AllTranscription)
            {
                JoinWhereClause tranTypeWhereClause = new JoinWhereClause();
                tranTypeWhereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], Convert.ToInt32(DeficiencyType.Transcription));
                tranTypeWhereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], Convert.ToInt32(DeficiencyType.DualTranscription), Connector.Or);
                whereClause.Add(tranTypeWhereClause);
            }
            else
            {
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], Convert.ToInt32(deficiencyType));
            }

            if (physicians.Count == 1 && physicians[0].IsResident)
            {
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], 1);
                whereClause.Add(jDocDeficiency[docdeficiency.Columns.RESASSIGNEDNUM], physicians[0].UserID);
            }
            else
            {
                JoinWhereClause physiciansWhereClause = new JoinWhereClause();
                foreach (Physician physician in physicians)
                {
                    if (isProxy || HasFullRightsForPhysician(physician.UserID))
                    {
                        // Unlike the other overloads, each permitted physician adds two conditions
                        // against the same user ID: PHYSASSIGNEDNUM with Or, then
                        // chartanalysis.PHYSUSERNUM with And.
                        physiciansWhereClause.Add(jDocDeficiency[docdeficiency.Columns.PHYSASSIGNEDNUM], physician.UserID, Connector.Or);
                        physiciansWhereClause.Add(jChartAnalysis[chartanalysis.Columns.PHYSUSERNUM], physician.UserID, Connector.And);
                    }
                    else if (physicians.Count == 1)
                    {
                        // don't have rights for single physician, return empty list
                        return new DocumentDeficiencyList();
                    }

                }
                // No physician passed the rights check, so an empty list is returned without
                // querying.
                if (physiciansWhereClause.IsEmpty)
                    return new DocumentDeficiencyList();
                whereClause.Add(physiciansWhereClause);

                //check if document is Resident Signature
                bool bDocIsResidentSignature = (MedicalRecordsDocumentType.GetResidentSignatureDocumentType(DataSourceName, documentTypeID) != null);
                bool bTranDeficiency = (deficiencyType == DeficiencyType.ResidentTranscription);

                //check if only trans deficiencies should be returned based on resident access days
                //The second branch of this OR statement is intended to be part of the AND statement from the first OR branch; separate OR applied below due to irremovable OR condition (comes from Transcription wards in access)
                if (ResidentOnlyAccessDays > 0 & bDocIsResidentSignature & bTranDeficiency)
                {
                    // All three flags must hold: positive ResidentOnlyAccessDays, a
                    // resident-signature document type and a ResidentTranscription request. Only
                    // then do the dual and accepted-dual alternatives replace the status rule. For
                    // example, a ResidentTranscription request for a document type without a
                    // resident-signature type falls back to status 1 or 6.
                    JoinWhereClause tranDeficiencyStatus = new JoinWhereClause();
                    tranDeficiencyStatus.Add(GetDualTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    tranDeficiencyStatus.Add(getAcceptedDualTranscriptionDeficiencies(jDocDeficiency), Connector.Or);
                    whereClause.Add(tranDeficiencyStatus);
                }
                else
                {
                    whereClause.Add(getDeficiencyStatus(jDocDeficiency));
                }
            }

            JoinWhereClause whereClause2 = new JoinWhereClause();
            // Results are limited to MRMS-controlled charts, as in the other non-Epic views.
            whereClause2.Add(jChartAnalysis[chartanalysis.Columns.MRCONTROLSYS], Convert.ToInt64(MedicalControlSystem.MRMS));
            JoinOrderClause orderClause = new JoinOrderClause();
            orderClause.Add(jDocDeficiency[docdeficiency.Columns.HOURSTILLSUSPEN], OrderType.Ascending);

            whereClause.Add(whereClause2);

            // join2 is the outermost join, carrying itemdata, delinquencylevel and chartanalysis.
            return NewDataOperation().SelectList<DocumentDeficiencyList>(join2, whereClause, orderClause);
        }

        /// <summary>
        /// Retrieves all deficiencies for a given chart and specific document ID
        /// </summary>
        /// <param name="chartID">The chart ID we want the deficiencies for</param>
        /// <param name="DocumentID">The document ID we want the deficiencies for</param>
        /// <returns></returns>
        internal DocumentDeficiencyList GetDocumentDeficienciesForChart(long chartID, long DocumentID)
        {
            DocumentDeficiencyList deficiencies = new DocumentDeficiencyList();
            // DocumentID is passed before chartID, the reverse of this method's parameter order.
            var rs = _getDocumentDeficiencyForChartByDocumentIDQuery.ExecuteList(NewDataOperation(), DocumentID, chartID);
            // Each row is an AggregateDataObject. Its docdeficiency, delinquencylevel and itemdata
            // parts are pulled out and combined with _session into one DocumentDeficiency. When no
            // rows come back, the method returns an empty list, not null.
            foreach (AggregateDataObject obj in rs)
            {
                docdeficiency doc = obj.GetDataObject<docdeficiency>();
                delinquencylevel delinquencylevel = obj.GetDataObject<delinquencylevel>();
                itemdata itemdata = obj.GetDataObject<itemdata>();
                DocumentDeficiency deficiency = new DocumentDeficiency(_session, doc, delinquencylevel, itemdata);
                deficiencies.Add(deficiency);
            }
            return deficiencies;
        }

        /// <summary>
        /// This is the shared status rule: DFCYSTATUS 1 or 6, returned as its own clause so callers
        /// add it as one unit. A new clause is built on each call, so no two callers share an
        /// instance.
        /// </summary>
        private static JoinWhereClause getDeficiencyStatus(JoinTable jDocDeficiency)
        {
            JoinWhereClause deficiencyStatus = new JoinWhereClause();
            deficiencyStatus.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], 1);
            deficiencyStatus.Add(jDocDeficiency[docdeficiency.Columns.DFCYSTATUS], 6, Connector.Or);
            return deficiencyStatus;
        }

        private static JoinWhereClause getChartStatus(JoinTable jChartAnalysis)
        {
            JoinWhereClause chartStatus = new JoinWhereClause();
            chartStatus.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], -22);
            chartStatus.Add(jChartAnalysis[chartanalysis.Columns.CHTSTATUS], 22, Connector.Or);
            return chartStatus;
        }

        /// <summary>
        /// This matches deficiencies whose DFCYTYPE is not ResidentTranscription and whose status
        /// passes getDeficiencyStatus. The two are added in sequence with no explicit connector,
        /// the way the view methods add their other filters, and the status rule stays nested so
        /// its inner Or is kept within it.
        /// </summary>
        private static JoinWhereClause getNonTranscriptionDeficiencies(JoinTable jDocDeficiency)
        {
            JoinWhereClause nonTransDeficiency = new JoinWhereClause();
            nonTransDeficiency.Add(jDocDeficiency[docdeficiency.Columns.DFCYTYPE], (int)DeficiencyType.ResidentTranscription, Operator.NotEqual);
            nonTransDeficiency.Add(getDeficiencyStatus(jDocDeficiency));
            return nonTransDeficiency;
        }
    }
}
