/*
 * Base for rules that judge a proposed password. Context bundles the old and new passwords with
 * the subject and database time from RuleEvalContext. Each subclass's Evaluate returns normally to
 * pass or throws PolicyException to fail.
 */
namespace Meldanix.Core.PasswordPolicy
{
    public abstract class CompositionRule : Rule
    {
        public class Context : RuleEvalContext
        {
            private string _oldpassword;
            private string _newpassword;

            public Context(string dataSourceName, PolicySubject subject, string oldpassword,
                           string newpassword)
                : base(dataSourceName, subject)
            {
                _oldpassword = oldpassword;
                _newpassword = newpassword;
            }

            public string OldPassword
            {
                get { return _oldpassword; }
            }

            public string NewPassword
            {
                get { return _newpassword; }
            }
        } // class Context : RuleEvalContext

        protected CompositionRule(RuleType type) : base(type)
        {
        }

        /// <summary>
        /// In every shown override failure is signalled only by an exception, since there is no
        /// return value to check.
        /// </summary>
        public abstract void Evaluate(Context ctx);
    } // class CompositionRule : Rule
} // namespace Meldanix.Core.PasswordPolicy
