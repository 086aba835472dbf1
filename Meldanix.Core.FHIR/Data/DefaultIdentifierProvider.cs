/*
 * Builds OID strings from a fixed prefix, the resource type number, a customer number read once
 * from system properties, the milliseconds elapsed since 2000, and the caller's ID.
 */
using Meldanix.Common;
using Meldanix.Data;
using System;
using System.Globalization;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.FHIR.Data
{
    public sealed class DefaultIdentifierProvider : IIdentifierProvider
    {
        private readonly string _dataSourceName;
        private readonly IDateTimeProvider _dateTimeProvider;
        /// <summary>
        /// Loaded on first use by GenerateOID, then reused for the life of this instance.
        /// </summary>
        private readonly Lazy<string> _customerNumber;

        public DefaultIdentifierProvider(IDataSource dataSource, IDateTimeProvider dateTimeProvider)
        {
            Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));
            Guard.VerifyArgumentNotNull(dateTimeProvider, nameof(dateTimeProvider));
            _dataSourceName = dataSource.Name;
            _dateTimeProvider = dateTimeProvider;
            _customerNumber = new Lazy<string>(loadCustomerNumber);
        }

        public string GenerateOID(ResourceType resourceType, long id)
        {
            Guard.VerifyArgumentGreaterThanZero(id, nameof(id));
            var ticks = getMillisecondsSince2000();
            // For resource type 5, customer number "1234567", 1000 milliseconds and ID 42, the
            // part after the prefix is "5.1234567.1000.42".
            return string.Format(CultureInfo.InvariantCulture, "2.16.840.1.114497.5.{0}.{1}.{2}.{3}", (long)resourceType, _customerNumber.Value, ticks, id);
        }

        private long getMillisecondsSince2000()
        {
            var millenium = new DateTime(2000, 1, 1).ToUniversalTime();
            var since = _dateTimeProvider.GetDateTimeUTC().Subtract(millenium);
            // Duration takes the absolute value, so a clock set before 2000 still gives a positive
            // count.
            return (long)since.Duration().TotalMilliseconds;
        }

        private string loadCustomerNumber()
        {
            var value = Convert.ToString(SystemProperties.GetSystemProperties(_dataSourceName).CustomerNumber, CultureInfo.InvariantCulture);
            // Keeps at most the first seven characters: "123456789" becomes "1234567", while "42"
            // stays "42".
            return value.Substring(0, value.Length <= 7 ? value.Length : 7);
        }
    }
}
