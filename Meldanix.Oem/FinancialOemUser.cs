using Meldanix.Core;
using System;
using System.Collections.Generic;

namespace Meldanix.Oem
{
    /// <summary>
    /// base class for financial OEM clients implementing their own security layer 
    /// </summary>
    public abstract class FinancialOemUser : OemUser
    {
        /// <summary>
        /// Create an <see cref="FinancialOemUser"/> derived type instance.
        /// </summary>
        /// <param name="datasource">datasource being connected to</param>
        /// <returns>new instance of type requested</returns>
        public static new T Create<T>(Dictionary<string, string> oemProperties, string datasource) where T : FinancialOemUser, new()
        {
            T returnUser = OemUser.Create<T>(datasource);

            returnUser._tellerOnly = getTellerOnly(oemProperties);

            return returnUser;
        }

        /// <summary>
        /// Some clients want to force the teller station when a user is logging in if this is true
        /// </summary>
        /// <remarks>
        /// Set to false in the default constructor in case this property is used before initialized
        /// </remarks>
        protected bool _tellerOnly = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialOemUser"/> class.
        /// </summary>
        protected FinancialOemUser()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialOemUser"/> class.
        /// </summary>
        protected FinancialOemUser(string dataSourceName)
            : this(false, dataSourceName)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FinancialOemUser"/> class.
        /// </summary>
        /// <param name="tellerOnly">if true, user must use teller station</param>
        /// <param name="dataSourceName">Name of the data source the teller only flag is being applied on</param>
        protected FinancialOemUser(bool tellerOnly, string dataSourceName)
            : base(dataSourceName)
        {
            _tellerOnly = tellerOnly;
        }

        /// <summary>
        /// Returns true only when the "tellerOnly" key is present and parses as true. A missing key
        /// gives false, and a value that is not a boolean makes Convert.ToBoolean throw.
        /// </summary>
        private static bool getTellerOnly(System.Collections.Generic.Dictionary<string, string> oemProperties)
        {
            string value = "false";

            if (oemProperties.TryGetValue("tellerOnly", out value))
            {
                if (Convert.ToBoolean(value) == true)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
