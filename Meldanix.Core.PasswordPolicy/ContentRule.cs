namespace Meldanix.Core.PasswordPolicy
{
    /// <summary>
    /// Base for rules about what the password contains.
    /// </summary>
    public abstract class ContentRule : CompositionRule
    {
        protected ContentRule(RuleType type) : base(type)
        {
        }
    } // class ContentRule : CompositionRule
} // namespace Meldanix.Core.PasswordPolicy
