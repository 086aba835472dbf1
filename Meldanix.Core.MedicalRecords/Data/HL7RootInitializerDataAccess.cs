/*
 * Reads and clears rows of the hl7rootinitializererror and hl7rootinitializer tables for one data
 * source. The full-table reads build their where and order clauses on each call. The filtered
 * reads and the delete use static queries, which are built once per type and run on a fresh data
 * operation at each call. Error rows fall into two groups by identifier type: the HL7, results and
 * image roots form one group and documents form the other. Document errors can be removed one
 * document at a time.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.AssigningAuthorityInitializer;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System;
using System.Collections.Generic;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class HL7RootInitializerDataAccess : DataAccessBase
    {
        public HL7RootInitializerDataAccess( string dataSourceName )
            : base( dataSourceName )
        {
        }

        /// <summary>
        /// The empty where clause selects every error row. Rows come back ascending by identifier
        /// type, so errors of one type sit together.
        /// </summary>
        public RootInitializerErrorList GetAllRootInitializationErrors()
        {
            OrderClause order = new OrderClause();
            order.Add( (string)hl7rootinitializererror.Columns.MRIDENTIFIERTYPE, OrderType.Ascending );
            return NewDataOperation().SelectList<RootInitializerErrorList>(
                new WhereClause(),
                order );
        }

        /// <summary>
        /// Returns every initializer row in ascending order of initializer number, again with an
        /// empty where clause.
        /// </summary>
        public RootInitializerList GetAllRootInitializationDetails()
        {
            OrderClause order = new OrderClause();
            order.Add( (string)hl7rootinitializer.Columns.HL7ROOTINITNUM, OrderType.Ascending );
            return this.NewDataOperation().SelectList<RootInitializerList>(
                new WhereClause(),
                order );
        }

        public RootInitializerErrorList GetAllRootInitializationMedicalTableErrors()
        {
            RootInitializerErrorList errors = new RootInitializerErrorList();
            // Each joined row from the static query is unwrapped to its hl7rootinitializererror
            // part and wrapped in a new RootInitializerError. The list is empty when no row
            // matches.
            errors.AddRange( (IEnumerable<RootInitializerError>)_getAllRootInitializationTableErrors.ExecuteList( this.NewDataOperation() ).Convert<AggregateDataObject, RootInitializerError>( (Func<AggregateDataObject, RootInitializerError>)( ado => new RootInitializerError( ado.GetDataObject<hl7rootinitializererror>() ) ) ) );
            return errors;
        }

        public RootInitializerErrorList GetAllRootInitializationDocumentErrors()
        {
            RootInitializerErrorList errors = new RootInitializerErrorList();
            // Uses the same conversion as the table-error method, but over Document-type rows
            // ordered by identifier number.
            errors.AddRange( (IEnumerable<RootInitializerError>)_getAllRootInitializationDocumentErrors.ExecuteList( this.NewDataOperation() ).Convert<AggregateDataObject, RootInitializerError>( (Func<AggregateDataObject, RootInitializerError>)( ado => new RootInitializerError( ado.GetDataObject<hl7rootinitializererror>() ) ) ) );
            return errors;
        }

        public void DeleteDocumentError( long documentID )
        {
            // Rejects zero and negative IDs before any query runs. The delete removes only rows
            // whose identifier number equals the ID and whose type is Document, so a root-type
            // error with the same number is kept.
            Guard.VerifyArgumentGreaterThanZero( documentID, nameof( documentID ) );
            ((IModifierQuery)_deleteDocumentError).Execute( this.NewDataOperation(), new object[] { (object)documentID } );
        }

        /// <summary>
        /// Matches any of the three root identifier types, sorted by type. The types are fixed
        /// constants in the query, so it takes no arguments.
        /// </summary>
        private static IQuery _getAllRootInitializationTableErrors = (IQuery)Select.From<hl7rootinitializererror>().Where.Column( (DatabaseColumn)hl7rootinitializererror.Columns.MRIDENTIFIERTYPE ).Equals.ConstantValue( (object)AssigningAuthorityInitializerIdentifierType.HL7Root ).Or.Column( (DatabaseColumn)hl7rootinitializererror.Columns.MRIDENTIFIERTYPE ).Equals.ConstantValue( (object)AssigningAuthorityInitializerIdentifierType.ResultsRoot ).Or.Column( (DatabaseColumn)hl7rootinitializererror.Columns.MRIDENTIFIERTYPE ).Equals.ConstantValue( (object)AssigningAuthorityInitializerIdentifierType.ImageRoot ).OrderAscendingBy.Column( (DatabaseColumn)hl7rootinitializererror.Columns.MRIDENTIFIERTYPE ).EndQuery;
        private static IQuery _getAllRootInitializationDocumentErrors = (IQuery)Select.From<hl7rootinitializererror>().Where.Column( (DatabaseColumn)hl7rootinitializererror.Columns.MRIDENTIFIERTYPE ).Equals.ConstantValue( (object)AssigningAuthorityInitializerIdentifierType.Document ).OrderAscendingBy.Column( (DatabaseColumn)hl7rootinitializererror.Columns.MRIDENTIFIERNUM ).EndQuery;

        /// <summary>
        /// The single Value placeholder receives the document ID passed to DeleteDocumentError, and
        /// the Document type is fixed as a constant.
        /// </summary>
        private static IModifierQuery<hl7rootinitializererror> _deleteDocumentError = (IModifierQuery<hl7rootinitializererror>)Meldanix.Data.Delete<hl7rootinitializererror>.Where.Column( (DatabaseColumn)hl7rootinitializererror.Columns.MRIDENTIFIERNUM ).Equals.Value.And.Column( (DatabaseColumn)hl7rootinitializererror.Columns.MRIDENTIFIERTYPE ).Equals.ConstantValue( (object)AssigningAuthorityInitializerIdentifierType.Document ).EndQuery;
    }
}
