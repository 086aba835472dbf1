/*
 * Wraps one processclass row and exposes its columns as properties, each reading or writing one
 * field of the wrapped row. The static lookup builds a statement data access object for the given
 * session and asks it for the row by its number.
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
    /// One process class, tying an institution to a distribution process, statement, format and
    /// delivery info.
    /// </summary>
    public class ProcessClass : CoreDataObjectContainerSessionBased<processclass>,
        IDataIndexed
    {
        #region Static Public Methods

        /// <summary>
        /// No rights or institution check is made here.
        /// </summary>
        public static ProcessClass GetByID(Session session, long id)
        {
            // The session is checked first, so a null session fails before any data access object
            // is built.
            Guard.VerifyArgumentNotNull(session, "session");

            // A new data access object is created on every call from the registered service, bound
            // to this session.
            IStatementDataAccess dataAccess = StatementDataAccessRegistry.Instance.GetService().Create(session);

            return dataAccess.GetProcessClassByID(id);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The key has no setter, so a loaded object always keeps the number it was read with.
        /// </summary>
        public long ID
        {
            get { return dataObject.processclassnum; }
        }
        public string Name
        {
            get { return dataObject.processclassname; }
            set { dataObject.processclassname = value; }
        }
        public long Institution
        {
            get { return dataObject.institution; }
            set { dataObject.institution = value; }
        }
        /// <summary>
        /// These link numbers are stored exactly as they are set, and nothing here checks that the
        /// row they refer to exists.
        /// </summary>
        public long DistributionProcessID
        {
            get { return dataObject.distprocessnum; }
            set { dataObject.distprocessnum = value; }
        }
        /// <summary>
        /// The raw flag bits are stored and returned unchanged, and no single flag is decoded here.
        /// </summary>
        public long DistributionFlags
        {
            get { return dataObject.distributionflags; }
            set { dataObject.distributionflags = value; }
        }
        public long StatementDeliveryInfoID
        {
            get { return dataObject.stmtdelivinfonum; }
            set { dataObject.stmtdelivinfonum = value; }
        }
        /// <summary>
        /// This holds the same statementnum that StatementType.ID reads, so passing it to
        /// StatementType.GetByID loads the statement type this class uses.
        /// </summary>
        public long StatementID
        {
            get { return dataObject.statementnum; }
            set { dataObject.statementnum = value; }
        }
        public long StatementFormatID
        {
            get { return dataObject.stmtformatnum; }
            set { dataObject.stmtformatnum = value; }
        }
        public string ExternalClassName
        {
            get { return dataObject.externalclassname; }
            set { dataObject.externalclassname = value; }
        }
        public string SiteCode
        {
            get { return dataObject.sitecode; }
            set { dataObject.sitecode = value; }
        }

        #endregion
    }
}
