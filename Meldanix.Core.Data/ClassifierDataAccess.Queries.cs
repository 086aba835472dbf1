/*
 * Holds the prebuilt query and modifier objects that the rest of the partial ClassifierDataAccess
 * class runs against the classifier tables. These cover systems, scan queues, feedback batches,
 * hints and results, doc types, equations, tools, keyword data, limits, crawler rows, training
 * settings, global settings, suspect documents, sub doc types and reports. Each field is assembled
 * once by a fluent builder when the class initializes, and every instance shares it. A chain names
 * its table, optional joins and filters. Each Equals.Value or In.Values leaves a slot that is
 * filled when the query runs, while Equals.ConstantValue fixes a value inside the query itself.
 * Many tables carry CLSYSTEMNUM, so the by-system delete fields together reach the rows that
 * belong to one system.
 */
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using I = FenteLor.itemdata;
using ST = FenteLor.statusstep;
using scanqueue = FenteLor.scanqueue;
using Meldanix.Data;
using Meldanix.Types;
using FenteLor;
using CT = FenteLor.classifytools;
using CST = FenteLor.classifysystemtools;
using NB = FenteLor.classifynbkeywords;
using clsubdoctypes = FenteLor.classifysubdoctypes;
using classifylimits = FenteLor.classifylimits;
using classifyequcompresults = FenteLor.classifyequcompresults;

namespace Meldanix.Core.Data
{
    public partial class ClassifierDataAccess : DataAccessBase
    {
        #region Fields

        /// <summary>
        /// Returns every system row whose CLSYSNAME equals the supplied name exactly. The query
        /// itself does not stop at one match, so rows that share a name all come back.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getSystemByName = Select
            .From<classifysystems>()
        .Where.Column(classifysystems.Columns.CLSYSNAME)
        .Equals.Value.EndQuery;
        /// <summary>
        /// Resolves a system by its numeric key, which gives callers a second way in besides
        /// _getSystemByName.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getSystemByID = Select
            .From<classifysystems>()
        .Where.Column(classifysystems.Columns.CLSYSTEMNUM)
        .Equals.Value.EndQuery;

        /// <summary>
        /// Has no Where clause, so it returns every system row. It is protected so derived classes
        /// can read it.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getSystems = Select
            .From<classifysystems>()
            .EndQuery;

        /// <summary>
        /// Removes system rows by name only. Rows in other tables keyed by CLSYSTEMNUM are not
        /// touched by this statement; the by-system deletes further down cover those tables one at
        /// a time.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifysystems> _deleteSystemByName = Meldanix.Data.Delete<FenteLor.classifysystems>
             .Where
        .Column(classifysystems.Columns.CLSYSNAME)
        .Equals.Value
            .EndQuery;

        /// <summary>
        /// Same removal as _deleteSystemByName, but keyed by CLSYSTEMNUM, so at most the rows with
        /// that number are affected.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysystems> _deleteSystemByID = Meldanix.Data.Delete<FenteLor.classifysystems>
             .Where
        .Column(classifysystems.Columns.CLSYSTEMNUM)
        .Equals.Value
            .EndQuery;

        /// <summary>
        /// Renames a system. The Set clause takes the new CLSYSNAME and the Where clause takes the
        /// CLSYSTEMNUM that picks the row. No other column changes.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysystems> _updateExistingSystem = Meldanix.Data.Update<FenteLor.classifysystems>
            .Set.Column(classifysystems.Columns.CLSYSNAME)
            .Equals.Value
            .Where
        .Column(classifysystems.Columns.CLSYSTEMNUM)
        .Equals.Value
            .EndQuery;

        /// <summary>
        /// Replaces only CLSYSSETTINGS and leaves the name as it is. If no row has the number,
        /// nothing is written and no row is added.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifysystems> _updateSystemSettingsByID = Meldanix.Data.Update<FenteLor.classifysystems>
            .Set.Column(classifysystems.Columns.CLSYSSETTINGS)
            .Equals.Value
            .Where
            .Column(classifysystems.Columns.CLSYSTEMNUM)
            .Equals.Value
                .EndQuery;

        #endregion

        #region Fields

        #region Scan Queues

        /// <summary>
        /// Reads the classify scan queue link by QUEUENUM, the same queue number that the base
        /// scanqueue table uses.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getScanQueueByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyscanqueues>()
            .Where.Column(classifyscanqueues.Columns.QUEUENUM)
            .Equals.Value.EndQuery;

        /// <summary>
        /// Removes one link row by queue number. The matching scanqueue row lives in a different
        /// table and stays.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifyscanqueues> _deleteScanQueueByID
            = Meldanix.Data.Delete<FenteLor.classifyscanqueues>
            .Where.Column(classifyscanqueues.Columns.QUEUENUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every classify scan queue row of one system. It uses the same filter as
        /// _deleteScanQueueBySystem further down.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifyscanqueues> _deleteScanQueueBySystemID
            = Meldanix.Data.Delete<FenteLor.classifyscanqueues>
            .Where.Column(classifyscanqueues.Columns.CLSYSTEMNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns all classify scan queue rows tied to a system, since the filter is on
        /// CLSYSTEMNUM and a system can link several queues.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getScanQueueForSystemByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyscanqueues>()
            .Where.Column(classifyscanqueues.Columns.CLSYSTEMNUM)
            .Equals.Value.EndQuery;

        /// <summary>
        /// Reads the base scanqueue table rather than classifyscanqueues, so it finds a queue
        /// whether or not it is linked to a classify system.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getOnBaseScanQueueByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.scanqueue>()
            .Where.Column(scanqueue.Columns.QUEUENUM)
            .Equals.Value.EndQuery;

        /// <summary>
        /// Left outer join plus an IS NULL test keeps only scan queues with no classify scan queue
        /// row. Each queue appears once.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getAvailableOnBaseScanQueues
           = Meldanix.Data.StaticQuery.Select.From<FenteLor.scanqueue>()
           .LeftOuterJoin<FenteLor.classifyscanqueues>()
            .On.Column(scanqueue.Columns.QUEUENUM)
            .Equals.Column(classifyscanqueues.Columns.QUEUENUM)
           .Where.Column(classifyscanqueues.Columns.QUEUENUM)
           .Is.Null
           .EndQuery;

        /// <summary>
        /// Compares SCANFLAGS7 for exact equality with the supplied value and returns all matching
        /// scan queues.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getScanFlag7ScanQueuesQuery
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.scanqueue>()
            .Where.Column(scanqueue.Columns.SCANFLAGS7)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Builds the same left outer join and IS NULL filter as _getAvailableOnBaseScanQueues, so
        /// both yield the scan queues that have no classify link. This one is private and not
        /// readonly.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getScanQueuesNotInClassifyQueuesQuery =
            Meldanix.Data.StaticQuery.Select.From<FenteLor.scanqueue>()
            .LeftOuterJoin<FenteLor.classifyscanqueues>()
            .On.Column(scanqueue.Columns.QUEUENUM)
            .Equals.Column(classifyscanqueues.Columns.QUEUENUM)
            .Where.Column(classifyscanqueues.Columns.QUEUENUM)
            .Is.Null
            .EndQuery;

        /// <summary>
        /// Distinct is needed because one queue joined to several process links or several status
        /// steps would otherwise appear once per matching pair. ACTIVE and ACTIONNUM are fixed
        /// constants inside the query, so it needs no supplied values at all.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getCustomScanQueuesForClassificationQuery
            = Meldanix.Data.StaticQuery.Select.Distinct.From<FenteLor.scanqueue>()
            .InnerJoin<FenteLor.scanprocessxsq>()
            .On.Column(scanqueue.Columns.QUEUENUM)
            .Equals.Column(scanprocessxsq.Columns.SCANQUEUENUM)
            .InnerJoin<FenteLor.statusstep>()
            .On.Column(statusstep.Columns.SCANPROCESSXSQNUM)
            .Equals.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM)
            .Where.Column(scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue(1)
            .And.Column(statusstep.Columns.ACTIONNUM).Equals.ConstantValue(10L)
            .EndQuery;

        #endregion //Scan Queues

        //Classify Feedback Batch 
        protected static Meldanix.Data.StaticQuery.IQuery _getBatchByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyfeedbackbatches>()
            .Where.Column(classifyfeedbackbatches.Columns.BATCHNUM).Equals.Value
            .And.Column(classifyfeedbackbatches.Columns.CLSYSTEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Needs only the batch number, unlike _getBatchByID, so it finds the batch whatever system
        /// it belongs to.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getClassifyBatchByBatchID
             = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyfeedbackbatches>()
             .Where.Column(classifyfeedbackbatches.Columns.BATCHNUM).Equals.Value
             .EndQuery;

        /// <summary>
        /// Writes ELAPSEDTIME and CLASSIFIED in one statement. The Where clause needs both the
        /// batch and the system number, so a batch number paired with the wrong system updates
        /// nothing.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyfeedbackbatches> _updateBatchByID
            = Meldanix.Data.Update<FenteLor.classifyfeedbackbatches>
                .Set.Column(classifyfeedbackbatches.Columns.ELAPSEDTIME)
                .Equals.Value
                .Column(classifyfeedbackbatches.Columns.CLASSIFIED)
                .Equals.Value
                .Where.Column(classifyfeedbackbatches.Columns.BATCHNUM).Equals.Value
                    .And.Column(classifyfeedbackbatches.Columns.CLSYSTEMNUM)
                    .Equals.Value
                .EndQuery;

        /// <summary>
        /// Uses LessThan rather than Equals, so it removes every batch whose STARTTIME is strictly
        /// earlier than the supplied cutoff, across all systems. Rows whose start time equals the
        /// cutoff stay.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyfeedbackbatches> _deleteBatchByStartTime =
           Meldanix.Data.Delete<FenteLor.classifyfeedbackbatches>
             .Where
             .Column(classifyfeedbackbatches.Columns.STARTTIME)
             .LessThan
             .Value
            .EndQuery;


        //Classify DocType 

        private static Meldanix.Data.StaticQuery.IQuery _getDocTypeByOBDocTypeAndGuid
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifydoctypes>()
               .Where.Column(classifydoctypes.Columns.ITEMTYPENUM)
               .Equals.Value
                .And.Column(classifydoctypes.Columns.CLSDOCTYPEGUID)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Filters only on ITEMTYPENUM, so it returns every classify doc type mapped to that item
        /// type, not just one.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocTypeByOBDocType
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifydoctypes>()
            .Where.Column(classifydoctypes.Columns.ITEMTYPENUM)
            .Equals.Value
        .EndQuery;

        /// <summary>
        /// Looks up a single classify doc type by its own key, CLSDOCTYPENUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocTypeByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifydoctypes>()
            .Where.Column(classifydoctypes.Columns.CLSDOCTYPENUM)
            .Equals.Value
        .EndQuery;

        /// <summary>
        /// Matches CLSDOCTYPENAME exactly. With no system filter, doc types that share a name come
        /// back together.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocTypeByName
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifydoctypes>()
            .Where.Column(classifydoctypes.Columns.CLSDOCTYPENAME)
            .Equals.Value
        .EndQuery;

        /// <summary>
        /// Filters on the GUID alone. _getDocTypeByOBDocTypeAndGuid is the variant that also
        /// requires ITEMTYPENUM to match.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocTypeByGUID
          = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifydoctypes>()
          .Where.Column(classifydoctypes.Columns.CLSDOCTYPEGUID)
          .Equals.Value
          .EndQuery;

        /// <summary>
        /// Removes only the doc type row. Equations that name this doc type are a separate table,
        /// and _deleteEquationsByID clears them by CLSDOCTYPENUM.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifydoctypes> _deleteDocTypeByID =
           Meldanix.Data.Delete<FenteLor.classifydoctypes>
             .Where
             .Column(classifydoctypes.Columns.CLSDOCTYPENUM)
             .Equals.Value
            .EndQuery;

        /// <summary>
        /// Overwrites name, item type and GUID together, so a caller must supply all three even to
        /// change one. The last slot is the CLSDOCTYPENUM that picks the row.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifydoctypes> _updateDocTypeByID =
               Meldanix.Data.Update<FenteLor.classifydoctypes>.Set
               .Column(classifydoctypes.Columns.CLSDOCTYPENAME)
               .Equals.Value
               .Column(classifydoctypes.Columns.ITEMTYPENUM)
               .Equals.Value
               .Column(classifydoctypes.Columns.CLSDOCTYPEGUID)
               .Equals.Value
               .Where
               .Column(classifydoctypes.Columns.CLSDOCTYPENUM)
               .Equals.Value
            .EndQuery;

        /// <summary>
        /// Because of the inner joins, a doc type comes back only if an equation in that system
        /// refers to it. With no Distinct, a doc type with two equations in the system appears
        /// twice. Only doc type and system columns are selected, not equation columns.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getDocTypesBySystemIDJoinSystemsAndEquations =
           Meldanix.Data.StaticQuery.Select
            .Columns(classifydoctypes.Columns.All, classifysystems.Columns.All)
            .From<FenteLor.classifysystems>()
            .InnerJoin<FenteLor.classifyequations>()
               .On.Column(classifysystems.Columns.CLSYSTEMNUM)
               .Equals.Column(classifyequations.Columns.CLSYSTEMNUM)
           .InnerJoin<FenteLor.classifydoctypes>()
               .On.Column(classifyequations.Columns.CLSDOCTYPENUM)
               .Equals.Column(classifydoctypes.Columns.CLSDOCTYPENUM)
            .Where.Column(classifysystems.Columns.CLSYSTEMNUM)
               .Equals.Value
            .EndQuery;

        /// <summary>
        /// Walks from the scan queue to its system, then to that system's equations, then to their
        /// doc types, giving the doc types reachable from one queue. A queue with no classify link,
        /// or a system with no equations, yields no rows.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getDocTypesByScanQueueJoinSystemsAndEquationsAndScanQueues =
           Meldanix.Data.StaticQuery.Select
            .Columns(classifydoctypes.Columns.All, classifyscanqueues.Columns.All)
            .From<FenteLor.classifyscanqueues>()
            .InnerJoin<FenteLor.classifysystems>()
               .On.Column(classifyscanqueues.Columns.CLSYSTEMNUM)
               .Equals.Column(classifysystems.Columns.CLSYSTEMNUM)
           .InnerJoin<FenteLor.classifyequations>()
               .On.Column(classifysystems.Columns.CLSYSTEMNUM)
               .Equals.Column(classifyequations.Columns.CLSYSTEMNUM)
           .InnerJoin<FenteLor.classifydoctypes>()
               .On.Column(classifyequations.Columns.CLSDOCTYPENUM)
               .Equals.Column(classifydoctypes.Columns.CLSDOCTYPENUM)
            .Where.Column(classifyscanqueues.Columns.QUEUENUM)
               .Equals.Value
            .EndQuery;

        //Classify Equations

        private static Meldanix.Data.StaticQuery.IQuery _getEquationByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyequations>()
                .Where.Column(classifyequations.Columns.CLSEQUATIONSEQNUM)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Both the system and the doc type number must match, so this reads the equation for one
        /// system and doc type pair.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getEquationBySystemAndDocType
             = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyequations>()
                  .Where.Column(classifyequations.Columns.CLSYSTEMNUM)
                  .Equals.Value
                .And.Column(classifyequations.Columns.CLSDOCTYPENUM)
                  .Equals.Value
            .EndQuery;

        /// <summary>
        /// Deletes a single equation by its sequence key, CLSEQUATIONSEQNUM, leaving the system's
        /// other equations in place.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyequations> _deleteEquationByID =
           Meldanix.Data.Delete<FenteLor.classifyequations>
             .Where
             .Column(classifyequations.Columns.CLSEQUATIONSEQNUM)
             .Equals.Value
            .EndQuery;

        /// <summary>
        /// Uses the same filter as _getEquationsBySystem further down, returning every equation of
        /// one system.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getEquationsBySystemID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyequations>()
            .Where.Column(classifyequations.Columns.CLSYSTEMNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Adds the doc type columns to each equation of a system. The inner join drops any
        /// equation whose CLSDOCTYPENUM has no doc type row.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getEquationsBySystemIDJoinDocType
           = Meldanix.Data.StaticQuery.Select
            .Columns(classifydoctypes.Columns.All, classifyequations.Columns.All)
            .From<FenteLor.classifyequations>()
           .InnerJoin<FenteLor.classifydoctypes>()
               .On.Column(classifyequations.Columns.CLSDOCTYPENUM)
               .Equals.Column(classifydoctypes.Columns.CLSDOCTYPENUM)
            .Where.Column(classifyequations.Columns.CLSYSTEMNUM)
        .Equals.Value
            .EndQuery;


        //Classify Tools
        protected static Meldanix.Data.IModifierQuery<classifytools> _deleteToolByID =
           Meldanix.Data.Delete<FenteLor.classifytools>
             .Where
             .Column(classifytools.Columns.CLTOOLNUM)
             .Equals.Value
             .EndQuery;

        /// <summary>
        /// Reads a single tool row by CLTOOLNUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getToolByID =
           Meldanix.Data.StaticQuery.Select.From<FenteLor.classifytools>()
            .Where.Column(classifytools.Columns.CLTOOLNUM)
            .Equals.Value
            .EndQuery;

        #region System Tools
        /// <summary>
        /// Removes one system-tool link by the link's own key. The tool row itself and its links to
        /// other systems stay.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifysystemtools> _deleteSystemToolByID =
            Meldanix.Data.Delete<FenteLor.classifysystemtools>
             .Where
             .Column(classifysystemtools.Columns.CLSYSTEMTOOLNUM)
             .Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the links of one tool from every system at once, because the filter is on
        /// CLTOOLNUM only.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysystemtools> _deleteSystemToolByTool =
            Meldanix.Data.Delete<FenteLor.classifysystemtools>
             .Where
             .Column(classifysystemtools.Columns.CLTOOLNUM)
             .Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes only the link between one tool and one system. The first slot is the tool and
        /// the second is the system.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifysystemtools> _deleteSystemToolByToolAndSystem =
            Meldanix.Data.Delete<FenteLor.classifysystemtools>
             .Where.Column(classifysystemtools.Columns.CLTOOLNUM)
             .Equals.Value
                .And.Column(classifysystemtools.Columns.CLSYSTEMNUM)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the full classifysystemtools rows of a system, not just tool numbers, since the
        /// Select names no columns.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getToolIDsBySystem
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifysystemtools>()
            .Where.Column(classifysystemtools.Columns.CLSYSTEMNUM)
            .Equals.Value
        .EndQuery;

        /// <summary>
        /// Uses the same filter as _deleteSystemToolBySystem, clearing every tool link of one
        /// system.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysystemtools> _clearToolsForSystem
            = Meldanix.Data.Delete<FenteLor.classifysystemtools>
             .Where.Column(classifysystemtools.Columns.CLSYSTEMNUM)
             .Equals.Value
             .EndQuery;

        #endregion

        /// <summary>
        /// Has no Where clause and no column list, so it returns every tool row in full.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getAllToolIDs
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifytools>().EndQuery;

        /// <summary>
        /// Overwrites name, type and settings together, so all three must be supplied. The fourth
        /// slot is the CLTOOLNUM key.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifytools> _updateToolByID =
               Meldanix.Data.Update<FenteLor.classifytools>.Set
               .Column(classifytools.Columns.CLTOOLNAME)
               .Equals.Value
               .Column(classifytools.Columns.CLTOOLTYPE)
               .Equals.Value
               .Column(classifytools.Columns.CLTOOLSETTINGS)
               .Equals.Value
               .Where.Column(classifytools.Columns.CLTOOLNUM)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Takes two slots, the system number and an ISHINT value, so one call returns either the
        /// hinted or the non-hinted tools of a system. Tools not linked to that system are excluded
        /// by the inner join.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getSystemToolsJoinToolsBySystemAndIsHinted =
            Meldanix.Data.StaticQuery.Select
            .Columns(classifytools.Columns.All, classifysystemtools.Columns.All)
            .From<FenteLor.classifysystemtools>()
            .InnerJoin<FenteLor.classifytools>()
               .On.Column(classifysystemtools.Columns.CLTOOLNUM)
               .Equals.Column(classifytools.Columns.CLTOOLNUM)
            .Where.Column(classifysystemtools.Columns.CLSYSTEMNUM)
               .Equals.Value
               .And.Column(classifytools.Columns.ISHINT).Equals.Value
            .EndQuery;

        #region NB Keywords

        /// <summary>
        /// Removes a tool's keyword rows. The rows in classifynbdoctypes that point at those
        /// keywords are in another table; _deleteNBDocTypesByNBKeyword removes them one keyword at
        /// a time.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifynbkeywords> _deleteNBKeywordsByTool =
            Meldanix.Data.Delete<FenteLor.classifynbkeywords>
             .Where.Column(classifynbkeywords.Columns.CLTOOLNUM)
             .Equals.Value.EndQuery;

        #endregion

        #region  scan queues
        /// <summary>
        /// Uses the same filter as _deleteScanQueueBySystemID, so either field removes all queue
        /// links of a system.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyscanqueues> _deleteScanQueueBySystem =
           Meldanix.Data.Delete<FenteLor.classifyscanqueues>
           .Where.Column(classifyscanqueues.Columns.CLSYSTEMNUM).Equals.Value
           .EndQuery;

        #endregion

        #region system tools
        /// <summary>
        /// Uses the same filter as _clearToolsForSystem, removing all tool links of one system.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysystemtools> _deleteSystemToolBySystem
      = Meldanix.Data.Delete<FenteLor.classifysystemtools>
       .Where.Column(classifysystemtools.Columns.CLSYSTEMNUM).Equals.Value.EndQuery;
        #endregion

        /// <summary>
        /// Removes every equation of one system. The doc types those equations named are not
        /// touched.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifyequations> _deleteEquationsBySystem =
           Meldanix.Data.Delete<FenteLor.classifyequations>
            .Where.Column(classifyequations.Columns.CLSYSTEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every crawler row of a system, with the same filter as
        /// _deleteCrawlerDocbySystemID.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifycrawler> _deleteCrawlerBySystem =
           Meldanix.Data.Delete<FenteLor.classifycrawler>
           .Where.Column(classifycrawler.Columns.CLSYSTEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes the limit rows of a system for every doc type at once, unlike
        /// _deleteLimitCountBySystemAndDocType.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifylimits> _deleteLimitsBySystem =
        Meldanix.Data.Delete<FenteLor.classifylimits>
        .Where.Column(classifylimits.Columns.CLSYSTEMNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes all training document rows tied to one system.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifytrainingdocs> _deleteTrainingDocsBySystem =
           Meldanix.Data.Delete<FenteLor.classifytrainingdocs>
              .Where.Column(classifytrainingdocs.Columns.CLSYSTEMNUM).Equals.Value
             .EndQuery;

        /// <summary>
        /// Removes all equation comparison result rows tied to one system.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyequcompresults> _deleteCompResultsBySystem =
           Meldanix.Data.Delete<FenteLor.classifyequcompresults>
            .Where.Column(classifyequcompresults.Columns.CLSYSTEMNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Removes every feedback batch of a system regardless of its start time, unlike the
        /// cutoff-based _deleteBatchByStartTime.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyfeedbackbatches> _deleteFeedbackBatchesBySystem =
          Meldanix.Data.Delete<FenteLor.classifyfeedbackbatches>
           .Where.Column(classifyfeedbackbatches.Columns.CLSYSTEMNUM).Equals.Value
          .EndQuery;

        /// <summary>
        /// Removes every feedback tool row of one system. _deleteFeedbackToolByTool is the variant
        /// keyed by tool.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyfeedbacktools> _deleteFeedbackToolsBySystem =
             Meldanix.Data.Delete<FenteLor.classifyfeedbacktools>
             .Where.Column(classifyfeedbacktools.Columns.CLSYSTEMNUM).Equals.Value
             .EndQuery;

        /// <summary>
        /// Is keyed by FEEDBACKHINTNUM rather than system, so clearing a system's results takes one
        /// call per hint, for example one per row from _getFeedbackHintsBySystem.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyfeedbackresults> _deleteFeedbackResultsByFeedbackHint =
           Meldanix.Data.Delete<FenteLor.classifyfeedbackresults>
            .Where.Column(classifyfeedbackresults.Columns.FEEDBACKHINTNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Removes the doc type change rows of a system for every item.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifydoctypechanges> _deleteDocTypeChangesBySystem =
        Meldanix.Data.Delete<FenteLor.classifydoctypechanges>
            .Where.Column(classifydoctypechanges.Columns.CLSYSTEMNUM).Equals.Value
            .EndQuery;


        /// <summary>
        /// Removes feedback tool rows of one tool across all systems.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifyfeedbacktools> _deleteFeedbackToolByTool
            = Meldanix.Data.Delete<FenteLor.classifyfeedbacktools>
            .Where.Column(classifyfeedbacktools.Columns.CLTOOLNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Removes every sub doc type defined for one system.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysubdoctypes> _deleteDocSubTypesBySystem = Meldanix.Data.Delete<FenteLor.classifysubdoctypes>
             .Where
             .Column(classifysubdoctypes.Columns.CLSYSTEMNUM)
             .Equals.Value
            .EndQuery;

        /// <summary>
        /// Both the system and the item number must match, so the same item can hold a separate
        /// change row in each system.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getDocTypeChangesByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifydoctypechanges>()
                .Where.Column(classifydoctypechanges.Columns.CLSYSTEMNUM)
                .Equals.Value
                .And.Column(classifydoctypechanges.Columns.ITEMNUM)
                .Equals.Value
        .EndQuery;

        /// <summary>
        /// Sets the original and the new doc type numbers together. The Where clause then takes the
        /// system and item numbers, four slots in all.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifydoctypechanges> _updateDocTypeChangesByID =
            Meldanix.Data.Update<FenteLor.classifydoctypechanges>.Set
                .Column(classifydoctypechanges.Columns.CLORIGINALDOCTYPENUM)
                .Equals.Value
                .Column(classifydoctypechanges.Columns.CLNEWDOCTYPENUM)
                .Equals.Value
                .Where.Column(classifydoctypechanges.Columns.CLSYSTEMNUM)
                .Equals.Value.And.Column(classifydoctypechanges.Columns.ITEMNUM)
                .Equals.Value
        .EndQuery;

        /// <summary>
        /// Removes the change row for one system and item pair. The item's rows in other systems
        /// stay.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifydoctypechanges> _deleteDocTypeChangesByID =
          Meldanix.Data.Delete<FenteLor.classifydoctypechanges>
             .Where.Column(classifydoctypechanges.Columns.CLSYSTEMNUM)
             .Equals.Value.And.Column(classifydoctypechanges.Columns.ITEMNUM)
                .Equals.Value
             .EndQuery;

        /// <summary>
        /// Filters on CLSDOCTYPENUM, so it removes every equation that refers to the given doc
        /// type, across all systems.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifyequations> _deleteEquationsByID =
           Meldanix.Data.Delete<FenteLor.classifyequations>
             .Where
             .Column(classifyequations.Columns.CLSDOCTYPENUM)
             .Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes a single keyword doc type row by its own key, CLNBDOCTYPENUM.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifynbdoctypes> _deleteNBDocTypesByID
            = Meldanix.Data.Delete<FenteLor.classifynbdoctypes>
            .Where.Column(classifynbdoctypes.Columns.CLNBDOCTYPENUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Sets CLSDOCTYPENUM on the rows whose CLSDOCTYPENUM equals another value, which moves
        /// every row from one doc type to another. For example, Set 7 with Where 3 reassigns all
        /// rows of doc type 3 to doc type 7.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifynbdoctypes> _updateNBDocTypesByID =
            Meldanix.Data.Update<FenteLor.classifynbdoctypes>.Set
            .Column(classifynbdoctypes.Columns.CLSDOCTYPENUM)
            .Equals.Value
            .Where
            .Column(classifynbdoctypes.Columns.CLSDOCTYPENUM)
            .Equals.Value
        .EndQuery;

        /// <summary>
        /// Removes the doc type rows of one keyword. The keyword row itself is left in
        /// classifynbkeywords.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifynbdoctypes> _deleteNBDocTypesByNBKeyword =
            Meldanix.Data.Delete<FenteLor.classifynbdoctypes>
             .Where
             .Column(classifynbdoctypes.Columns.NBKEYWORDNUM)
             .Equals.Value
            .EndQuery;
        /// <summary>
        /// Returns every keyword row of one tool in full.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getNBKeywordsByTool
           = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifynbkeywords>().Where.Column(classifynbkeywords.Columns.CLTOOLNUM).Equals.Value.EndQuery;
        /// <summary>
        /// Returns every equation of one system, the same rows as _getEquationsBySystemID.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getEquationsBySystem = Select.From<classifyequations>().
                                Where.Column(classifyequations.Columns.CLSYSTEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Returns equations for one doc type across all systems, since there is no system filter.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getEquationsByDocType = Select.From<classifyequations>().
                                Where.Column(classifyequations.Columns.CLSDOCTYPENUM).Equals.Value.EndQuery;

        #region Feedback Hints

        /// <summary>
        /// Returns all feedback hints of a system, across all of its batches.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getFeedbackHintsBySystem =
           Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyfeedbackhints>()
            .Where.Column(classifyfeedbackhints.Columns.CLSYSTEMNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns the hints of one batch. The batch number alone is used, with no system check.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getFeedbackHintsByBatchID =
           Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyfeedbackhints>()
            .Where.Column(classifyfeedbackhints.Columns.BATCHNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes a single hint. Its result rows in classifyfeedbackresults are removed separately
        /// through _deleteFeedbackResultsByFeedbackHint.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifyfeedbackhints> _deleteFeedbackHintByID =
           Meldanix.Data.Delete<FenteLor.classifyfeedbackhints>
            .Where.Column(classifyfeedbackhints.Columns.FEEDBACKHINTNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// Selects only confidence, item type and image offset. Rows are grouped by hint and,
        /// within each hint, run from lowest to highest confidence, so the last row of each group
        /// holds the top score. For example, a hint with results 0.2 and 0.9 yields 0.2 first, then
        /// 0.9.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getConfidenceScoresByBatchID =
           Meldanix.Data.StaticQuery.Select
            .Columns(classifyfeedbackresults.Columns.CONFIDENCE,
                     classifydoctypes.Columns.ITEMTYPENUM,
                     classifyfeedbackhints.Columns.IMAGEOFFSET)
                    .From<FenteLor.classifyfeedbackresults>()
                    .InnerJoin<FenteLor.classifyfeedbackhints>()
                        .On.Column(classifyfeedbackresults.Columns.FEEDBACKHINTNUM)
                        .Equals.Column(classifyfeedbackhints.Columns.FEEDBACKHINTNUM)
                    .InnerJoin<FenteLor.classifydoctypes>()
                        .On.Column(classifyfeedbackresults.Columns.CLSDOCTYPENUM)
                        .Equals.Column(classifydoctypes.Columns.CLSDOCTYPENUM)
                .Where.Column(classifyfeedbackhints.Columns.BATCHNUM)
                        .Equals.Value
                .OrderAscendingBy.Column(classifyfeedbackresults.Columns.FEEDBACKHINTNUM)
                .OrderAscendingBy.Column(classifyfeedbackresults.Columns.CONFIDENCE)
               .EndQuery;
        #endregion

        #region Limits

        /// <summary>
        /// Removes the limit row for one system and doc type pair. Other doc types in the system
        /// keep their limits.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifylimits> _deleteLimitCountBySystemAndDocType =
        Meldanix.Data.Delete<FenteLor.classifylimits>
            .Where
                .Column(classifylimits.Columns.CLSYSTEMNUM).Equals.Value
                    .And.Column(classifylimits.Columns.CLDOCTYPENUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Writes only CURRENTDOCCOUNT. If no row exists for the system and doc type pair, nothing
        /// is updated and no row is created.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifylimits> _updateLimitCountBySystemAndDocType =
            Meldanix.Data.Update<FenteLor.classifylimits>.Set
            .Column(classifylimits.Columns.CURRENTDOCCOUNT)
            .Equals.Value
            .Where.Column(classifylimits.Columns.CLSYSTEMNUM).Equals.Value
                .And.Column(classifylimits.Columns.CLDOCTYPENUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Reads the limit row for one system and doc type pair. Both values must match.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getLimitBySystemAndDocType =
           Meldanix.Data.StaticQuery.Select.From<FenteLor.classifylimits>()
               .Where.Column(classifylimits.Columns.CLSYSTEMNUM).Equals.Value
                    .And.Column(classifylimits.Columns.CLDOCTYPENUM).Equals.Value
            .EndQuery;

        #endregion

        #region Crawler

        /// <summary>
        /// Removes one crawler row by its own key, CLCRAWLERNUM.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifycrawler> _deleteCrawlerDocbyID =
          Meldanix.Data.Delete<FenteLor.classifycrawler>
             .Where
             .Column(classifycrawler.Columns.CLCRAWLERNUM)
             .Equals.Value
            .EndQuery;

        /// <summary>
        /// In.Values takes a list of item numbers in one slot. It matches ITEMNUM, not the crawler
        /// key, so every crawler row of those items goes, whatever their system.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifycrawler> _deleteCrawlerDocbyIDs
           = Meldanix.Data.Delete<FenteLor.classifycrawler>
           .Where.Column(classifycrawler.Columns.ITEMNUM).In.Values
           .EndQuery;

        /// <summary>
        /// Uses the same filter as _deleteCrawlerDocbySystemID's twin _deleteCrawlerBySystem: all
        /// crawler rows of one system.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifycrawler> _deleteCrawlerDocbySystemID
            = Meldanix.Data.Delete<FenteLor.classifycrawler>
            .Where.Column(classifycrawler.Columns.CLSYSTEMNUM).Equals.Value
           .EndQuery;

        /// <summary>
        /// The first slot is the doc type and the second is CLSYSTEMNUM. Both must match, so only
        /// that doc type's crawler rows within one system go.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifycrawler> _deleteCrawlerDocbyDocTypeAndGroup =
            Meldanix.Data.Delete<FenteLor.classifycrawler>
                    .Where.Column(classifycrawler.Columns.CLDOCTYPENUM)
                    .Equals.Value.And.Column(classifycrawler.Columns.CLSYSTEMNUM)
                    .Equals.Value
                .EndQuery;

        /// <summary>
        /// Removes the crawler rows of one system that also have the given STATUS. Rows with other
        /// statuses stay.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifycrawler> _deleteCrawlerDocbySystemIDandStatus =
               Meldanix.Data.Delete<FenteLor.classifycrawler>
                    .Where.Column(classifycrawler.Columns.CLSYSTEMNUM).Equals.Value
                    .And.Column(classifycrawler.Columns.STATUS).Equals.Value
               .EndQuery;

        /// <summary>
        /// Overwrites six columns in one statement, so every one must be supplied even if
        /// unchanged. The seventh slot is the CLCRAWLERNUM that picks the row.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifycrawler> _updateCrawlerDocByID
            = Meldanix.Data.Update<FenteLor.classifycrawler>.Set.Column(classifycrawler.Columns.STATUS).Equals.Value
                     .Column(classifycrawler.Columns.CLDOCTYPENUM).Equals.Value
                     .Column(classifycrawler.Columns.CLSYSTEMNUM).Equals.Value
                     .Column(classifycrawler.Columns.FULLFILEPATH).Equals.Value
                     .Column(classifycrawler.Columns.PAGENUMBER).Equals.Value
                     .Column(classifycrawler.Columns.TRAININGSETNUMBER).Equals.Value
                     .Where.Column(classifycrawler.Columns.CLCRAWLERNUM).Equals.Value
                .EndQuery;

        /// <summary>
        /// Reads one crawler row by its key.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getCrawlerDocByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifycrawler>()
               .Where.Column(classifycrawler.Columns.CLCRAWLERNUM)
               .Equals.Value
            .EndQuery;

        /// <summary>
        /// Has no Where clause, so it returns every crawler row across all systems.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getCrawlerDocTypesToFilenames
              = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifycrawler>()
                .EndQuery;

        /// <summary>
        /// Filters on STATUS only, across all systems. With no ordering clause, row order is left
        /// to the database.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getCrawlerDocTypesToFilenamesByPriority
                  = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifycrawler>()
                    .Where.Column(classifycrawler.Columns.STATUS)
                    .Equals.Value.EndQuery;

        /// <summary>
        /// Returns every crawler row of one system.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getCrawlerDocTypesToFilenamesBySystem
                  = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifycrawler>()
                    .Where.Column(classifycrawler.Columns.CLSYSTEMNUM).Equals.Value.EndQuery;

        #endregion

        #region Classifier Training Distrib

        /// <summary>
        /// Reads the trainer settings row of a tool by CLTOOLNUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getTrainingSettingsForTool
             = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifytoolstrainer>()
             .Where.Column(classifytoolstrainer.Columns.CLTOOLNUM)
              .Equals.Value
             .EndQuery;

        /// <summary>
        /// Replaces CLTRAINSETTINGS for a tool. If no trainer row exists, nothing is written and no
        /// row is created.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifytoolstrainer> _updateTrainingSettingsForTool =
            Meldanix.Data.Update<FenteLor.classifytoolstrainer>.Set
            .Column(classifytoolstrainer.Columns.CLTRAINSETTINGS)
            .Equals.Value
            .Where.Column(classifytoolstrainer.Columns.CLTOOLNUM)
            .Equals.Value
        .EndQuery;

        /// <summary>
        /// Removes every trainer row of one tool.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifytoolstrainer> _deleteTrainingDataForTool =
            Meldanix.Data.Delete<FenteLor.classifytoolstrainer>
            .Where.Column(classifytoolstrainer.Columns.CLTOOLNUM)
            .Equals.Value
        .EndQuery;
        #endregion

        /// <summary>
        /// Returns every itemdata row of one item type, with no limit or ordering.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getDocsByDocTypeID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.itemdata>()
                .Where.Column(itemdata.Columns.ITEMTYPENUM)
                .Equals.Value
           .EndQuery;

        /// <summary>
        /// Orders newest DATESTORED first. The query has no row limit, so any cap on how many
        /// recent documents to take must be applied by whoever reads the result.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getRecentDocsByDocTypeID
          = Meldanix.Data.StaticQuery.Select.From<FenteLor.itemdata>()
              .Where.Column(itemdata.Columns.ITEMTYPENUM)
              .Equals.Value
              .OrderDescendingBy.Column(itemdata.Columns.DATESTORED)
            .EndQuery;

        #region Global Settings

        /// <summary>
        /// Reads a global settings row by SETTINGSNUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getGlobalSettingsByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyglobalsettings>()
                .Where.Column(classifyglobalsettings.Columns.SETTINGSNUM)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes a global settings row by its key.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifyglobalsettings> _deleteGlobalSettingsByID =
           Meldanix.Data.Delete<FenteLor.classifyglobalsettings>
           .Where.Column(classifyglobalsettings.Columns.SETTINGSNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Replaces only the SETTINGS column of the chosen row.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifyglobalsettings> _updateGlobalSettingsByID
            = Meldanix.Data.Update<FenteLor.classifyglobalsettings>.Set
               .Column(classifyglobalsettings.Columns.SETTINGS).Equals.Value
               .Where.Column(classifyglobalsettings.Columns.SETTINGSNUM).Equals.Value
        .EndQuery;
        #endregion


        #region NB Doctypes

        /// <summary>
        /// Joins keywords to their per-doc type rows and then to doc types, for one tool. A keyword
        /// appears once for each doc type row it has. Keywords with no such row, or whose doc type
        /// row is missing, are dropped.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getCountsForPhraseByDocType =
            Meldanix.Data.StaticQuery.Select
            .Columns(classifydoctypes.Columns.All, classifynbdoctypes.Columns.All, classifynbkeywords.Columns.All)
            .From<FenteLor.classifynbkeywords>()
            .InnerJoin<FenteLor.classifynbdoctypes>()
                .On.Column(classifynbkeywords.Columns.NBKEYWORDNUM)
                .Equals.Column(classifynbdoctypes.Columns.NBKEYWORDNUM)
            .InnerJoin<FenteLor.classifydoctypes>()
               .On.Column(classifynbdoctypes.Columns.CLSDOCTYPENUM)
               .Equals.Column(classifydoctypes.Columns.CLSDOCTYPENUM)
            .Where.Column(classifynbkeywords.Columns.CLTOOLNUM)
               .Equals.Value
            .EndQuery;

        /// <summary>
        /// Follows the same keyword to keyword doc type path as _getCountsForPhraseByDocType but
        /// skips the doc type join, so rows stay even when the classifydoctypes row is absent.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getNBDataByTool =
            Meldanix.Data.StaticQuery.Select
            .Columns(classifynbdoctypes.Columns.All, classifynbkeywords.Columns.All)
            .From<FenteLor.classifynbkeywords>()
              .InnerJoin<FenteLor.classifynbdoctypes>()
                   .On.Column(classifynbkeywords.Columns.NBKEYWORDNUM)
                   .Equals.Column(classifynbdoctypes.Columns.NBKEYWORDNUM)
               .Where.Column(classifynbkeywords.Columns.CLTOOLNUM)
                  .Equals.Value
            .EndQuery;

        #endregion

        #region Suspect Documents

        /// <summary>
        /// Removes one suspect document row by CLSUSPECTDOCNUM.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysuspectdocs> _deleteSuspectDocByID
             = Meldanix.Data.Delete<classifysuspectdocs>
                .Where.Column(classifysuspectdocs.Columns.CLSUSPECTDOCNUM)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Changes only SUSPECTREASON on the row chosen by CLSUSPECTDOCNUM.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysuspectdocs> _updateSuspectDocByID
            = Meldanix.Data.Update<FenteLor.classifysuspectdocs>.Set.Column(classifysuspectdocs.Columns.SUSPECTREASON)
                 .Equals.Value
                 .Where.Column(classifysuspectdocs.Columns.CLSUSPECTDOCNUM).Equals.Value
        .EndQuery;

        /// <summary>
        /// Returns every suspect document row of one batch.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getSuspectDocsByBatch
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifysuspectdocs>()
                .Where.Column(classifysuspectdocs.Columns.BATCHNUM)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes every suspect document row of one batch.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysuspectdocs> _deleteSuspectDocsByBatch
             = Meldanix.Data.Delete<classifysuspectdocs>
             .Where.Column(classifysuspectdocs.Columns.BATCHNUM)
                .Equals.Value
            .EndQuery;

        /// <summary>
        /// Reads a single suspect document row by its key.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getSuspectDocByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifysuspectdocs>()
            .Where.Column(classifysuspectdocs.Columns.CLSUSPECTDOCNUM)
            .Equals.Value
            .EndQuery;

        /// <summary>
        /// In.Values takes a list of item numbers and removes every suspect row of those items,
        /// whatever batch they belong to.
        /// </summary>
        protected static Meldanix.Data.IModifierQuery<classifysuspectdocs> _deleteSuspectDocByDocIDs
             = Meldanix.Data.Delete<classifysuspectdocs>
             .Where.Column(classifysuspectdocs.Columns.ITEMNUM).In.Values
            .EndQuery;

        #endregion

        #region Sub Document Types

        /// <summary>
        /// Matches the sub doc type name exactly. There is no system filter, so same-named sub doc
        /// types from different systems all match.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getSubDocTypeByName
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifysubdoctypes>()
               .Where.Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENAME)
               .Equals.Value
            .EndQuery;
      
        /// <summary>
        /// Reads a sub doc type by its key, CLSSUBDOCTYPENUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getSubDocTypeByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifysubdoctypes>()
               .Where.Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENUM)
               .Equals.Value
            .EndQuery;

        /// <summary>
        /// Returns one system's sub doc types sorted by name, ascending.
        /// </summary>
        protected static Meldanix.Data.StaticQuery.IQuery _getDocSubTypesByGroupID =
            Meldanix.Data.StaticQuery.Select.From<FenteLor.classifysubdoctypes>()
            .Where.Column(classifysubdoctypes.Columns.CLSYSTEMNUM).Equals.Value
             .OrderAscendingBy.Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENAME)
            .EndQuery;

        /// <summary>
        /// Adds each sub doc type's parent doc type columns and sorts by sub doc type name. The
        /// inner join drops sub doc types whose CLSDOCTYPENUM has no doc type row.
        /// </summary>
        protected static readonly Meldanix.Data.StaticQuery.IQuery _getDocSubTypeAndDocTypesByGroupID =
            Meldanix.Data.StaticQuery.Select.Columns(classifydoctypes.Columns.All, classifysubdoctypes.Columns.All)
            .From<FenteLor.classifysubdoctypes>().InnerJoin<FenteLor.classifydoctypes>().On.Column(classifysubdoctypes.Columns.CLSDOCTYPENUM).Equals.Column(classifydoctypes.Columns.CLSDOCTYPENUM)
            .Where.Column(classifysubdoctypes.Columns.CLSYSTEMNUM).Equals.Value
             .OrderAscendingBy.Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENAME)
            .EndQuery;

        /// <summary>
        /// The clsubdoctypes alias in the field type names the same table as
        /// FenteLor.classifysubdoctypes. The filter is on name only, so matching rows in every
        /// system are removed.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<clsubdoctypes> _deleteSubDocTypeByName
            = Meldanix.Data.Delete<FenteLor.classifysubdoctypes>
             .Where
             .Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENAME)
             .Equals.Value
            .EndQuery;

        /// <summary>
        /// Removes one sub doc type by its key.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<clsubdoctypes> _deleteSubDocTypeByID =
            Meldanix.Data.Delete<FenteLor.classifysubdoctypes>
              .Where
              .Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENUM)
              .Equals.Value
         .EndQuery;

        /// <summary>
        /// Renames a sub doc type. Its equation and parent doc type are left unchanged.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<clsubdoctypes> _updateSubDocTypeName =
        Meldanix.Data.Update<FenteLor.classifysubdoctypes>.Set
            .Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENAME)
            .Equals.Value
            .Where.Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENUM)
            .Equals.Value
        .EndQuery;

        /// <summary>
        /// Replaces only CLSSUBDOCTYPEEQUATION. The name is left as it is.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<clsubdoctypes> _updateSubDocTypeEquation =
        Meldanix.Data.Update<FenteLor.classifysubdoctypes>.Set
            .Column(classifysubdoctypes.Columns.CLSSUBDOCTYPEEQUATION)
            .Equals.Value
            .Where.Column(classifysubdoctypes.Columns.CLSSUBDOCTYPENUM)
            .Equals.Value
        .EndQuery;

        #endregion

        #region Documents

        /// <summary>
        /// Selects only ITEMNUM, so a non-empty result shows the item exists without reading its
        /// other columns.
        /// </summary>
        private static readonly Meldanix.Data.StaticQuery.IQuery _getDocumentByID =
    Meldanix.Data.StaticQuery.Select.Columns(itemdata.Columns.ITEMNUM)
        .From<FenteLor.itemdata>()
           .Where.Column(itemdata.Columns.ITEMNUM).Equals.Value
        .EndQuery;
        #endregion


        #region Classify Reports

        /// <summary>
        /// Reads a classify report by CLASSIFYREPORTNUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getClassifyReportByID
            = Meldanix.Data.StaticQuery.Select.From<FenteLor.classifyreports>()
                .Where.Column(classifyreports.Columns.CLASSIFYREPORTNUM).Equals.Value
             .EndQuery;

        /// <summary>
        /// Sets ISREAD and DATEREAD in one statement so the flag and its date change together. The
        /// third slot is the report key.
        /// </summary>
        private static Meldanix.Data.IModifierQuery<classifyreports> _updateClassifyReport
            = Meldanix.Data.Update<FenteLor.classifyreports>.Set
            .Column(classifyreports.Columns.ISREAD)
            .Equals.Value
            .Column(classifyreports.Columns.DATEREAD)
            .Equals.Value
            .Where.Column(classifyreports.Columns.CLASSIFYREPORTNUM)
            .Equals.Value
        .EndQuery;

        #endregion
        #endregion
    }
}
