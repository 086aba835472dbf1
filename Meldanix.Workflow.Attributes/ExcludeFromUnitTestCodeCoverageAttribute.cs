using System;

namespace Meldanix.Workflow.Attributes
{
    /// <summary>
    /// Marks code that the unit tests do not cover, with the reason why. It changes nothing at
    /// run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Event, Inherited = false)]
    public sealed class ExcludeFromUnitTestCodeCoverageAttribute : Attribute
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="justification">why the marked code is not unit tested</param>
        public ExcludeFromUnitTestCodeCoverageAttribute(string justification)
        {
            this.Justification = justification;
        }

        /// <summary>
        /// gets why the marked code is not unit tested
        /// </summary>
        public string Justification { get; private set; }
    }
}
