/*
 * Wraps one statementtype row, with each property mapped to one field of it. The static lookup
 * goes through the statement data access created for the session. The one derived value,
 * UsingSeparateJobs, tests a single bit of the stored save-file flags.
 */
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Core.Data;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Statement
{
    /// <summary>
    /// One statement type; the setters change only the in-memory row.
    /// </summary>
    public class StatementType : CoreDataObjectContainerSessionBased<statementtype>,
        IDataIndexed
    {
        #region Static Public Methods

        /// <summary>
        /// No rights or institution check is made here; any holder of a session can read it.
        /// </summary>
        public static StatementType GetByID(Session session, long id)
        {
            // A null session fails here, before the data access is built.
            Guard.VerifyArgumentNotNull(session, "session");

            // A fresh data access object is made for every lookup and bound to the caller's
            // session.
            IStatementDataAccess dataAccess = StatementDataAccessRegistry.Instance.GetService().Create(session);

            // The lookup is named for statements but returns this type. Its key is statementnum,
            // the same number a ProcessClass holds in StatementID.
            return dataAccess.GetStatementByID(id);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// There is no setter, so the row key cannot change through this object.
        /// </summary>
        public long ID
        {
            get { return dataObject.statementnum; }
        }
        public string Name
        {
            get { return dataObject.statementname; }
            set { dataObject.statementname = value; }
        }
        public long BackSideOverlay
        {
            get { return dataObject.backsideoverlay; }
            set { dataObject.backsideoverlay = value; }
        }
        public long BitmapNum
        {
            get { return dataObject.bitmapnum; }
            set { dataObject.bitmapnum = value; }
        }
        public long CrippleLimit
        {
            get { return dataObject.cripplelimit; }
            set { dataObject.cripplelimit = value; }
        }
        public long DiskgroupNum
        {
            get { return dataObject.diskgroupnum; }
            set { dataObject.diskgroupnum = value; }
        }
        public long DivertCount
        {
            get { return dataObject.divertcount; }
            set { dataObject.divertcount = value; }
        }
        public long EnclosureItemNum
        {
            get { return dataObject.enclosureitemnum; }
            set { dataObject.enclosureitemnum = value; }
        }
        public long ExportManagerNum
        {
            get { return dataObject.exportmgrnum; }
            set { dataObject.exportmgrnum = value; }
        }
        public long FirstPageFormat
        {
            get { return dataObject.firstpageformat; }
            set { dataObject.firstpageformat = value; }
        }
        public string FormatAlias
        {
            get { return dataObject.formatalias; }
            set { dataObject.formatalias = value; }
        }
        public long ItemTypeNum
        {
            get { return dataObject.itemtypenum; }
            set { dataObject.itemtypenum = value; }
        }
        /// <summary>
        /// These flags and MatchFileName are separate fields, and neither is checked against the
        /// other when set.
        /// </summary>
        public long MatchFileFlags
        {
            get { return dataObject.matchfileflags; }
            set { dataObject.matchfileflags = value; }
        }
        public string MatchFileName
        {
            get { return dataObject.matchfilename; }
            set { dataObject.matchfilename = value; }
        }
        /// <summary>
        /// Bit flags; UsingSeparateJobs reads one of them.
        /// </summary>
        public long SaveFileFlags
        {
            get { return dataObject.savefileflags; }
            set { dataObject.savefileflags = value; }
        }
        /// <summary>
        /// Derived from SaveFileFlags, so changing SaveFileFlags changes this value, and it has no
        /// setter of its own.
        /// </summary>
        public bool UsingSeparateJobs
        {
            // Only the SeparateJobsForPrintingAndArchiving bit (2048) is tested. The
            // EnableDistribution bit (128) in the same enum is not read here.
            get { return Common.FlagUtility.IsFlagSet(this.SaveFileFlags, StatementTypeFlags.SeparateJobsForPrintingAndArchiving); }
        }

        #endregion
    }
}
