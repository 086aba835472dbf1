using System;
using System.Security.Cryptography;
using Meldanix.Common.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Diagnostics;
using Meldanix.Logging;
using Meldanix.Types.Emit;
using System.Web;
using Meldanix.ServiceModel;

namespace Meldanix.Core
{
    public partial class User
    {
        /// <summary>
        /// Wraps access to the userflags database common for a user.
        /// </summary>
        public partial class UserSettings
        {
            #region Protected Properties

            /// <summary>
            /// The user object Responsible for this storage.
            /// </summary>
            private User _user;

            /// <summary>
            /// All flag related queries are often handled under the legacy assumptions
            /// associated with enums.  Enums within the stategy are static, so it is convenient
            /// to store the types of the enums to facilitate with flag identification etc...
            /// </summary>
            private static Type _userSettingFlagsType;
            #endregion Protected Properties

            #region Static constructor
            static UserSettings()
            {
                // This class has its own initializeLicenseFlagsDictionary, which runs in this
                // static constructor. It is separate from the one that LicenseSettings calls.
                _userSettingFlagsType = typeof(UserSetting);
                initializeLicenseFlagsDictionary();

            }
            #endregion Static constructor
        }
    }
}
