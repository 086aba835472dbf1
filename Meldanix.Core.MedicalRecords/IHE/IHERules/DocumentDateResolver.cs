/*
 * Turns dates into text for TS attributes. DateResolverBase.formatDate formats with the
 * DateFormatter pattern for the Second format type and the invariant culture, and the three
 * resolvers feed it the document's stored date, the document date and the current time of the data
 * source. Each resolver passes the formatted text through rule value validation before returning
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Globalization;
using Meldanix.Common.Core.MedicalRecords.IHE;
using Meldanix.Core.MedicalRecords.IHE.IHERules.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Interfaces;
using Meldanix.Core.MedicalRecords.IHE.Processing;

namespace Meldanix.Core.MedicalRecords.IHE.IHERules
{
    /// <summary>
    /// Base for resolvers that convert a date into the configured date format
    /// </summary>
    public abstract class DateResolverBase : ResolverBase
    {
        protected DateResolverBase(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule)
        {
        }

        /// <summary>
        /// The pattern comes from DateFormatter.Instance for the Second type, and the invariant
        /// culture keeps date and time separators and digits the same whatever culture the thread
        /// runs under; a change to that shared pattern changes every resolver here.
        /// </summary>
        protected string formatDate(DateTime date)
        {
            string format = DateFormatter.Instance.GetDateFormat(DateFormatter.DateFormatType.Second);
            return date.ToString(format, CultureInfo.InvariantCulture);
        }
    }
    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS)]
    public class DocumentDateStoredResolver : DateResolverBase
    {
        public DocumentDateStoredResolver(IResolverProperties properties, IAttribute attribute, IRule rule)
            : base(properties, attribute, rule) {}

        public const string MethodName = "GetStoredDate";

        /// <summary>
        /// Uses the document's DateStored value.
        /// </summary>
        public string GetStoredDate()
        {
            string dateString = formatDate(ResolverProperties.Document.DateStored);
            return ResolverProperties.RuleValueValidation
                .ValidateValue(dateString, Rule);
        }
    }

    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS)]
    public class DocumentDateResolver : DateResolverBase
    {
        public DocumentDateResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule) {}

        public const string MethodName = "GetDocumentDate";

        /// <summary>
        /// Uses the document's DocumentDate value rather than its stored date.
        /// </summary>
        public string GetDocumentDate()
        {
            string dateString = formatDate(ResolverProperties.Document.DocumentDate);
            return ResolverProperties.RuleValueValidation
                .ValidateValue(dateString, Rule);
        }
    }

    [DefinedMethod(MethodName)]
    [AllowedAttributeType(IHEAttributeType.TS)]
    public class TransactionTimeResolver : DateResolverBase
    {
        public TransactionTimeResolver(IResolverProperties properties, IAttribute attribute, IRule rule) : base(properties, attribute, rule) {}

        public const string MethodName = "GetTransactionTime";

        /// <summary>
        /// The time comes from DataSource for the data source named by the transaction's session,
        /// not from this machine's clock.
        /// </summary>
        public string GetTransactionTime()
        {
            var serverTime = DataSource.GetDataSourceTime(ResolverProperties.TransactionRoot.DataAccessRoot.Session.DataSourceName);
            string dateString = formatDate(serverTime);
            return ResolverProperties.RuleValueValidation
                .ValidateValue( dateString, Rule);
        }
    }
}
