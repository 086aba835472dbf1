/*
 * Runs an interactive password change. A caller-supplied handler fills in the old and new
 * passwords, and the request is sent to the service. If the server rejects it, the handler is
 * called again with the password rules from the response, and this repeats until a change succeeds
 * or the handler sets Cancel. The two handlers given to the constructor are the only link to the
 * caller. Succeeded and Cancelled report the outcome after Process returns.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Carries data both ways. The handler writes the three passwords and Cancel. After a rejected
    /// attempt, the process fills Error, ErrorCode and the length and character-class limits from
    /// the response. The nullable limits stay null when the response lacks their keys.
    /// </summary>
    public class ChangePasswordEventArgs : EventArgs
    {
        public String NewPassword;
        public String NewPasswordAgain;
        public String OldPassword;
        public ServiceError Error;
        public String ErrorCode;
        public Int64 MaxPasswordLength;
        public Int64 MinPasswordLength;
        public Int64? MinAlphaChars;
        public Int64? MinNumericChars;
        public Int64? MinSpecialChars;
        public Int64? QuotaCount;
        public Boolean Cancel;
        public ResponseList ResponseList;
    }

    internal class ChangePasswordProcess : ClientProcess
    {
        private Boolean _succeeded;
        private Boolean _cancelled;

        #region Events
        /// <summary>
        /// Raised once per attempt to collect the passwords, including again after each rejected
        /// attempt.
        /// </summary>
        private event EventHandler<ChangePasswordEventArgs> ChangePassword;
        private event EventHandler<ChangePasswordEventArgs> PasswordChanged;

        #endregion //Events

        internal ChangePasswordProcess( EventHandler<ChangePasswordEventArgs> changePassword,
                                       EventHandler<ChangePasswordEventArgs> passwordChanged )
        {
            ChangePassword += changePassword;
            PasswordChanged += passwordChanged;
        }

        internal override bool CanTimeout
        {
            get { return false; }
        }

        #region Methods
        public override void Process( Meldanix.Public.IServiceClient serviceClient, string sessionID )
        {
            ChangePasswordEventArgs e = new ChangePasswordEventArgs();
            e.Cancel = false;

            // Success leaves through the return inside the loop, so the code after the loop only
            // runs once the handler has set Cancel.
            while (!e.Cancel)
            {
                ChangePassword( this, e );

                if (!e.Cancel)
                {
                    Response response
                        = fireChange( serviceClient, sessionID, e.OldPassword, e.NewPassword, e.NewPasswordAgain );
                    e.ResponseList = new ResponseList();
                    e.ResponseList.Add( response );

                    // A change counts as failed when Error is set or when the response has a
                    // non-empty ErrorCode parameter. Both must be absent for success.
                    string statusCode = Convert.ToString( response.Parameters.Values["ErrorCode"] );
                    if (response.Error != null || !String.IsNullOrEmpty( statusCode ))
                    {
                        // A fresh args object is built for the retry. The handler therefore sees
                        // the passwords, Cancel and ResponseList cleared and has to supply them
                        // again.
                        e = new ChangePasswordEventArgs();
                        e.Error = (ServiceError)response.Error;
                        e.ErrorCode = statusCode;
                        // Both length limits are read unconditionally. The four optional limits
                        // are read only when present; for example, a response without QuotaCount
                        // leaves QuotaCount null.
                        e.MaxPasswordLength = Convert.ToInt64( response.Parameters.Values["MaxPasswordLength"] );
                        e.MinPasswordLength = Convert.ToInt64( response.Parameters.Values["MinPasswordLength"] );
                        if (response.Parameters.Values.ContainsKey( "MinAlphaChars" ))
                        {
                            e.MinAlphaChars = Convert.ToInt64( response.Parameters.Values["MinAlphaChars"] );
                        }
                        if (response.Parameters.Values.ContainsKey( "MinNumericChars" ))
                        {
                            e.MinNumericChars = Convert.ToInt64( response.Parameters.Values["MinNumericChars"] );
                        }
                        if (response.Parameters.Values.ContainsKey( "MinSpecialChars" ))
                        {
                            e.MinSpecialChars = Convert.ToInt64( response.Parameters.Values["MinSpecialChars"] );
                        }
                        if (response.Parameters.Values.ContainsKey( "QuotaCount" ))
                        {
                            e.QuotaCount = Convert.ToInt64( response.Parameters.Values["QuotaCount"] );
                        }
                    }
                    else
                    {
                        // On success the handler gets the same args that held the submitted
                        // passwords, now with a ResponseList holding the one response.
                        PasswordChanged( this, e );
                        _succeeded = true;
                        return;
                    }
                }
            }

            // Reached only after cancellation, so Cancelled becomes true here and Succeeded stays
            // false.
            _cancelled = e.Cancel;
        }

        /// <summary>
        /// Builds a request whose authentication token carries the session id and whose parameters
        /// are the three passwords, then runs it through the base class Execute.
        /// </summary>
        private Response fireChange( Meldanix.Public.IServiceClient serviceClient, String sessionId,
                             String old, String @new, String verify )
        {
            Request request = new Request();
            request.AuthenticationToken = new AuthenticationToken();
            request.AuthenticationToken.AddParameter( "sessionId", sessionId );
            request.ServiceProvider = "OnBase\\Desktop";
            request.Name = "Desktop\\ChangePassword";

            request.AddParameter( "oldPassword", old );
            request.AddParameter( "newPassword", @new );
            request.AddParameter( "verifyPassword", verify );

            return Execute( serviceClient, request );
        }

        #endregion //Methods

        #region Properties
        internal Boolean Succeeded
        {
            get
            { return this._succeeded; }
        }

        internal Boolean Cancelled
        {
            get
            { return this._cancelled; }
        }

        protected override void Dispose(Boolean isDisposing)
        {
            // no reasources to clean up in this class.
        }

        #endregion //Properties
    }
}
