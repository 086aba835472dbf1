/*
 * Adds the chartless-documents table to a generated query. When a primary element is set, it
 * appends an inner join that matches rows on itemnum against the primary element's alias. It adds
 * no where conditions. The session passed at construction is used only for the hash code.
 */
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
using System;
using Meldanix.Core.MedicalRecords;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    internal class ChartlessDocumentQueryElement : CustomQueryElementBase, IEquatable<ChartlessDocumentQueryElement>
    {
        private Session _session;

        internal ChartlessDocumentQueryElement(Session session)
        {
            _session = session;
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares the same Session reference as
        /// the original.
        /// </summary>
        public override object Clone()
        {
            return MemberwiseClone() as ChartlessDocumentQueryElement;
        }

        public override string TableName
        {
            get
            {
                return "dranerel.chartlessdocs";
            }
        }

        public override string Alias
        {
            get
            {
                return "cldocs";
            }
        }

        public override bool JoinToPrimary
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Passes the alias to CheckTableAlias first, then writes the join only when PrimaryElement
        /// is set. It returns true when text was appended and false otherwise. For a primary alias
        /// p it writes INNER JOIN dranerel.chartlessdocs cldocs ON (cldocs.itemnum = p.itemnum).
        /// </summary>
        public override bool GetFromClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            queryState.CheckTableAlias(Alias);

            if (PrimaryElement != null)
            {
                queryState.Builder.AppendFormat(
                    "INNER JOIN {0} {1} ON ({1}.itemnum = {2}.itemnum)",
                    TableName,
                    Alias,
                    PrimaryElement.Alias);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns false without appending anything, so this element contributes no filter of its
        /// own.
        /// </summary>
        public override bool GetWhereClause(QueryGeneratorState queryState, QueryClauseDescription desc)
        {
            return false;
        }

        public override int GetHashCode()
        {
            return _session.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals<ChartlessDocumentQueryElement>(obj, this);
        }

        public bool Equals(ChartlessDocumentQueryElement other)
        {
            return true;
        }
    }
}
