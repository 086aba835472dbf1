using Meldanix.Core.PasswordPolicy;

namespace Meldanix.Core.Configuration.Repository.Workflow
{
    /// <summary>
    /// Provides an API to validate Workflow passwords
    /// </summary>
    internal class WorkflowPasswordPolicyEvaluator
    {
        /// <summary>
        /// Checks a password to ensure that it conforms to the password policy.
        /// </summary>
        /// <returns>
        /// Returns false if the session is not connected, or if the password does not conform to 
        /// the password policy.  Returns true if the password conforms.
        /// </returns>
        internal static bool ValidatePassword(Session session, string password, out string errorMessage)
        {
            WorkflowLifecyclePolicy policy = new WorkflowLifecyclePolicy();
            WorkflowLifecyclePolicySubject subject = new WorkflowLifecyclePolicySubject(session.DataSourceName, session.User);
            PolicyEvaluator evaluator = 
                new PolicyEvaluator(
                    policy, 
                    session.DataSourceName,
                    subject);

            // The policy reports a failure by throwing PolicyException, which is turned into a
            // false result with its message; any other exception still propagates.
            try
            {
                evaluator.AdminCheckNewPassword(password);
                // errorMessage must be set on every path, so success gives the empty string.
                errorMessage = string.Empty;
                return true;
            }
            catch (PolicyException e)
            {
                errorMessage = e.Message;
            }
            return false;
        }
    }
}
