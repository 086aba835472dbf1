/*
 * Exposes a stmtformat row as typed properties: a read-only ID plus a settable name, primary and
 * backup UNC paths, and flags.
 */
using System;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Common;
using Meldanix.Core.Data;

namespace Meldanix.Core.Statement
{
    public class StmtFormat : CoreDataObjectContainerSessionBased<stmtformat>,
        IDataIndexed
    {
        #region Public Properties

        /// <summary>
        /// Maps to stmtformatnum and cannot be set.
        /// </summary>
        public long ID
        {
            get { return dataObject.stmtformatnum; }
        }
        public string Name
        {
            get { return dataObject.stmtformatname; }
            set { dataObject.stmtformatname = value; }
        }
        public string UNCPath
        {
            get { return dataObject.uncpath; }
            set { dataObject.uncpath = value; }
        }
        public string UNCBackupPath
        {
            get { return dataObject.uncbackpath; }
            set { dataObject.uncbackpath = value; }
        }
        /// <summary>
        /// A raw bit field from the row; no meaning is given to its bits here.
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
            set { dataObject.flags = value; }
        }

        #endregion
    }
}
