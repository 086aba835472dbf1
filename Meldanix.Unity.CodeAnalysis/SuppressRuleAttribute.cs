using System;

namespace Meldanix.Unity.CodeAnalysis
{
    /// <summary>
    /// Supports the attribution of rule suppression for code analysis.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class SuppressRuleAttribute : Attribute
    {
        /// <summary>
        /// Sets the Suppress On property to the specified rule name that the exception should be suppressed.
        /// </summary>
        /// <param name="suppressOn">The rule which this exception should be suppressed.</param>
        public SuppressRuleAttribute(RuleNames suppressOn)
        {
            // Set once. Justification stays optional.
            SuppressON = suppressOn;
        }

        /// <summary>
        /// Gets the <see cref="RuleNames">Rule</see> that we are suppressing the exception on.  
        /// This is the requied parameter on the attribute constructor.
        /// </summary>
        public RuleNames SuppressON { get; }

        /// <summary>
        /// Gets or sets the suppression justification.  Providing a justification is highly encouraged.
        /// </summary>
        public string Justification { get; set; }
    }
}
