/*
 * Deletes all external document identifier rows that belong to one document. It uses a static
 * delete query that is built once and bound to the document ID at each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ExternalDocumentIdentifierItemDataAccess : DataAccessBase
    {
        #region Constructors

        internal ExternalDocumentIdentifierItemDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
        }

        #endregion

        #region Internal Methods

        internal void DeleteDocument(long documentId)
        {
            // documentId fills the query's only Value placeholder, so every row whose ITEMNUM
            // equals it is removed. A document with no identifier rows leaves the table unchanged.
            _deleteDocumentByItemNum.Execute(NewDataOperation(), documentId);
        }
        #endregion

        #region Query Objects

        static private IQuery _getExternalDocIdentifierItemList =
            Select.From<externaldocidentifier>()
            .EndQuery;

        /// <summary>
        /// Static readonly, so one query object serves every instance and is never rebuilt.
        /// </summary>
        static readonly IModifierQuery<externaldocidentifier> _deleteDocumentByItemNum =
            Meldanix.Data.Delete<externaldocidentifier>.Where
                .Column(externaldocidentifier.Columns.ITEMNUM)
                .Equals.Value
                .EndQuery;

		#endregion
	}
}
