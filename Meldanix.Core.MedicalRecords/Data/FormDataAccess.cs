/*
 * Loads the medical records forms together with their document type names, and splits them into
 * two lists by one flag bit. GetAllForms builds an inner join of medrecforms to doctype on
 * ITEMTYPENUM and returns the rows ordered by SEQNUM. The two filter methods each rerun that
 * query: one keeps forms whose PhysicianQueryForm bit is set, and the other keeps the forms
 * without it. A session given to the constructor is put on loaded objects through OnSessionAttach;
 * the data source name constructor leaves it null.
 */
using System;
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
using Meldanix.Data.Legacy;
using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class FormDataAccess : DataAccessBase
    {
        /// <summary>
        /// Null when the object is built from a data source name; only the session constructor sets
        /// it.
        /// </summary>
        private Session _session;

        protected Session Session
        {
            get { return _session; }
        }

        public FormDataAccess(string datasourceName) : base(datasourceName) { }

        public FormDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            // With no session given, SessionObject is not assigned at all.
            if (_session != null) obj.SessionObject = _session;
        }

        /// <summary>
        /// The inner join on ITEMTYPENUM drops any form without a matching document type. Results
        /// are ordered by SEQNUM.
        /// </summary>
        internal FormList GetAllForms()
        {
            JoinTable medrecforms =  new JoinTable(typeof(FenteLor.medrecforms) );
            JoinTable doctype = new JoinTable(typeof(FenteLor.doctype));
            Join items = new Join(medrecforms, doctype, JoinType.Inner);

            items.Condition.Add(medrecforms[FenteLor.medrecforms.Columns.ITEMTYPENUM],
                                                    doctype[FenteLor.doctype.Columns.ITEMTYPENUM]);

            // Every medrecforms column is selected, but only ITEMTYPENAME is taken from doctype.
            items.AddSelectColumns((medrecforms).Columns);
            items.AddSelectColumn(doctype[FenteLor.doctype.Columns.ITEMTYPENAME]);

            JoinOrderClause orderClause = new JoinOrderClause();
            orderClause.Add(medrecforms[FenteLor.medrecforms.Columns.SEQNUM]);

            return NewDataOperation().SelectList<FormList>(items, null, orderClause);
        }

        /// <summary>
        /// Keeps forms whose DeficiencyHandling flag is clear. Each call reruns the full form
        /// query.
        /// </summary>
        internal FormList GetMissingFormDeficiencyForms()
        {
            FormList missingFormForms = new FormList();
            foreach (Form form in GetAllForms())
            {
                // The bit tested is PhysicianQueryForm. Forms without it are kept here, and
                // GetPhysicianQueryForms keeps the forms that have it. Between them the two
                // methods split every form that GetAllForms returns.
                if (!FlagUtility.IsFlagSet(form.Flags,
                (long)MedicalRecordFormFlag.PhysicianQueryForm))
                {
                    missingFormForms.Add(form);
                }
            }
            return missingFormForms;
        }

        /// <summary>
        /// Keeps forms whose DeficiencyHandling flag is set. This is the exact complement of
        /// GetMissingFormDeficiencyForms.
        /// </summary>
        internal FormList GetPhysicianQueryForms()
        {
            FormList physicianQueryForms = new FormList();
            foreach (Form form in GetAllForms())
            {
                if (FlagUtility.IsFlagSet(form.Flags,
                (long)MedicalRecordFormFlag.PhysicianQueryForm))
                {
                    physicianQueryForms.Add(form);
                }
            }
            return physicianQueryForms;
        }
    }
}
