/*
 * Overrides from DBAuditBase<mbtransactionxlog> route each audit field into one column of the
 * mbtransactionxlog DataObject. LogAction splits a 64-bit event code into an action part above bit
 * 16 and a subaction in the low 16 bits, which go to separate columns. Reading LogAction rebuilds
 * the code from those columns. OnBeforeSave is empty here, so subclass chains calling
 * base.OnBeforeSave end at this class.
 */
using System;
using Meldanix.Core.Audit;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.Mobile.Audit
{
    public class BriefcaseTransactionLogAuditEntry : DBAuditBase<mbtransactionxlog>
    {
        /// <summary>
        /// These fields have setters only and write straight into DataObject, so the values cannot
        /// be read back through the entry.
        /// </summary>
        protected sealed override long UserId 
        { 
            set
            {
                base.DataObject.usernum = value;
            }
        }

        protected sealed override long WorkstationId 
        { 
            set
            {
                base.DataObject.registernum = value;
            }
        }
        
        protected sealed override DateTime LogTime 
        { 
            set
            {
                base.DataObject.logdate = value;
            }
        }
        
        protected sealed override long SeverityFlag 
        { 
            set
            {
                base.DataObject.severityflag= value;
            }
        }

        protected sealed override long TraceLvl 
        { 
            set
            {
                base.DataObject.tracelvl = value;
            }
        }

        /// <summary>
        /// Action and SubAction also have getters because LogAction recombines them.
        /// </summary>
        protected sealed override long Action 
        { 
            get
            {
                return base.DataObject.actionnum;
            }
            set
            {
                base.DataObject.actionnum = value;
            }
        }
        
        protected sealed override long SubAction 
        { 
            get
            {
                return base.DataObject.subactionnum;
            }
            set
            {
                base.DataObject.subactionnum= value;
            }
        }

        protected long ExtraInfo1
        {
            get
            {
                return base.DataObject.extrainfo1;
            }
            set
            {
                base.DataObject.extrainfo1 = value;
            }
        }

        protected long ExtraInfo2 
        { 
            get
            {
                return base.DataObject.extrainfo2;
            }
            set
            {
                base.DataObject.extrainfo2 = value;
            }
        }

        public virtual BriefcaseTransactionLogEvent LogAction
        {
            get
            {
                // Example: Action 12 shifted left 16 gives 786432, and OR with SubAction 2 gives
                // 786434, which is BriefcaseNewNote.
                return (BriefcaseTransactionLogEvent)((Action << 16) | SubAction);
            }
            set
            {
                // For 786434, the shift stores Action 12 and the mask stores SubAction 2. Only the
                // low 16 bits are kept as the subaction.
                long actionHolder = System.Convert.ToInt64(value) >> 16;
                Action = actionHolder;
                long subActionHolder = System.Convert.ToInt64(value) & 0xFFFF;
                SubAction = subActionHolder;
            }
        }

        protected override void OnBeforeSave()
        {
        }
    }
}
