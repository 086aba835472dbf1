using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Text.RegularExpressions;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// Provides a base implementation of patient search properties.
    /// </summary>
    public abstract class AbstractSearchProperties : ICoreSessionState
    {
        /// <summary>
        /// The characters HasWildcard treats as wildcards: '*' and '?'.
        /// </summary>
        private static char[] WildCards = new[] { '*', '?' };
        private bool? _isCaseInsensitiveSearch;
        /// <summary>
        /// Session and SessionObject share this field. Setting SessionObject to a value that is not
        /// a Session stores null.
        /// </summary>
        private Session _session;

        /// <summary>
        /// Do not use this constructor (required for ISessionState.) Use ctor(Session) instead.
        /// </summary>
        [Obsolete("Do not use this constructor (required for ISessionState.) Use ctor(Session) instead.")]
        protected AbstractSearchProperties()
        {
        }

        /// <summary>
        /// Creates a new instance of the <see cref="AbstractSearchProperties"/> class.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/>. Cannot be <see langword="null"/>.</param>
        protected AbstractSearchProperties(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// Gets a flag indicating whether or not to perform case insensitive searches.
        /// </summary>
        protected bool IsCaseInsensitiveSearch
        {
            // The setting is read once per instance and then cached, so a later change to the
            // system setting is not seen by this object. This needs a session: with the
            // parameterless constructor and no session set, the first read fails.
            get
            {
                if (!_isCaseInsensitiveSearch.HasValue)
                {
                    MedicalSystemSettings medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(_session.DataSourceName);
                    _isCaseInsensitiveSearch = medicalSystemSettings.EnableCaseInsensitiveChartFields;
                }

                return _isCaseInsensitiveSearch.Value;
            }
        }

        public long MaximumSearchResults { get; set; }

        public object SessionObject
        {
            get { return _session; }
            set { _session = value as Session; }
        }

        public Session Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// Updates the property value to be case insensitive if required.
        /// </summary>
        /// <param name="propertyValue">The patient search property value.</param>
        /// <returns>Case insensitive property value if required.</returns>
        protected string GetCaseAdjustedPropertyValue(string propertyValue)
        {
            if (IsCaseInsensitiveSearch)
            {
                // Values are upper-cased when stored so they match on upper-cased columns. A null
                // value would fail here, which is why the derived setters skip null and empty
                // values before calling.
                propertyValue = propertyValue.ToUpper();
            }

            return propertyValue;
        }

        /// <summary>
        /// True when the value is the drop-down "Select" placeholder, which stands for no choice
        /// made.
        /// </summary>
        protected static bool IsSelectDropDownOptionType(long value)
        {
            return (value == Convert.ToInt64(DropDownOptionType.Select));
        }

        /// <summary>
        /// True when the value is the drop-down "All" option.
        /// </summary>
        protected static bool IsAllDropDownOptionType(long value)
        {
            return (value == Convert.ToInt64(DropDownOptionType.All));
        }

        /// <summary>
        /// Determines if a regular expression pattern
        /// matches a string value.  
        /// </summary>
        /// <param name="pattern">Regular expression pattern to match against.</param>
        /// <param name="value">Value to match pattern against.</param>
        /// <returns>Whether or not the pattern matches the input value.</returns>
        public bool IsMatch(string pattern, string value)
        {
            // The case setting applies here as well, so regex matching follows the same rule as
            // the stored criteria.
            RegexOptions options = RegexOptions.None;
            if (IsCaseInsensitiveSearch)
            {
                options = RegexOptions.IgnoreCase;
            }

            // The pattern is compiled on every call and is used as a regex, not a wildcard
            // pattern. A pattern that does not parse throws ArgumentException.
            Regex regex = new Regex(pattern, options);
            return regex.IsMatch(value);
        }

        /// <summary>
        /// Checks if a property contains a wildcard.
        /// </summary>
        /// <param name="property">The property to check.</param>
        /// <returns>True if the property contains a wildcard, False if not.</returns>
        public static bool HasWildcard(string property)
        {
            // A null property throws here, so callers must pass a non-null value.
            return property.IndexOfAny(WildCards) > -1;
        }
    }
}
