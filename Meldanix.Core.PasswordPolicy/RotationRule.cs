namespace Meldanix.Core.PasswordPolicy
{
    /// <summary>
    /// Base for rules about reuse of earlier passwords.
    /// </summary>
    public abstract class RotationRule : CompositionRule
    {
        protected RotationRule(RuleType type) : base(type)
        {
        }
    } // class RotationRule : CompositionRule
} // namespace Meldanix.Core.PasswordPolicy
