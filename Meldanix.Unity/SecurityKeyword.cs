using Meldanix.Types;
using Meldanix.Unity;

namespace Meldanix.Unity
{
    /// <summary>
    /// Represents a security keyword. 
    /// </summary>
    public sealed class SecurityKeyword : UnityObject
    {
        #region Properties

        /// <summary>
        /// Gets a value indicating whether the principal is a user name
        /// </summary>
        public bool IsUsername { get; internal set; }

        /// <summary>
        /// Gets the keyword of this security keyword, if this security 
        /// object represents a keyword security parameter.
        /// </summary>
        public Keyword Keyword { get;  internal set; }

        /// <summary>
        /// Gets the operator of this security keyword indicating
        /// whether the security parameter should include or exclude the principal.
        /// </summary>
        public SecurityKeywordOperator SecurityKeywordOperator {
            // The backing fields start at -1, so before assignment each enum property returns the
            // value -1, which may not be a defined member.
            get { return (SecurityKeywordOperator)_operator; }
            internal set { _operator = (long)value; }
        }

        /// <summary>
        /// Stored as long so -1 can mark an unset value independently of the enum's defined
        /// members.
        /// </summary>
        private long _operator = -1;
        
        /// <summary>
        /// Gets the principal of this security keyword.
        /// </summary>
        public SecurityKeywordPrincipal SecurityKeywordPrincipal {
            get { return (SecurityKeywordPrincipal)_principal; }
            internal set { _principal = (long)value; }
        }

        private long _principal = -1;

        /// <summary>
        /// Gets the type of this security keyword.
        /// </summary>
        public SecurityKeywordType SecurityKeywordType {
            get { return (SecurityKeywordType)_type; }
            internal set { _type = (long)value; }
        }

        private long _type = -1;

        /// <summary>
        /// Gets the user of this security keyword if the principal type is user.
        /// </summary>
        public User User {
            get {
                // Stays null unless the principal is a user, so a group keyword never yields a
                // user.
                User user = null;

                if (this.SecurityKeywordPrincipal == SecurityKeywordPrincipal.User) {
                    // The user is looked up on each read from IDOfPrincipal, not cached here.
                    user = this.Application.Core.GetUser(IDOfPrincipal, true);
                }

                return user;
            }
        }

        /// <summary>
        /// Gets the user group of this security keyword if the principal type is user group.
        /// </summary>
        public UserGroup UserGroup {
            get {
                UserGroup group = null;

                if (this.SecurityKeywordPrincipal == SecurityKeywordPrincipal.UserGroup) {
                    // The group is resolved from the group list by ID and may be null if none
                    // matches.
                    group = this.Application.Core.UserGroups.Find(IDOfPrincipal);
                }

                return group;
            }
        }

        /// <summary>
        /// ID of the user or user group of this security keyword.
        /// </summary>
        internal long IDOfPrincipal { get; set; } = -1;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityKeyword"/> class.
        /// This constructor is intended for <see cref="Unity"/> framework code only.
        /// </summary>
        /// <param name="application"></param>
        internal SecurityKeyword(Application application) : base(application) { }

        #endregion
    }
}
