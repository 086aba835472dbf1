using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.ChangeControl.Shared.TestSystemCreation
{
    /// <summary>
    /// Extensions used to log TSC
    /// </summary>
    public static class TSCLoggerExtensions
    {
        /// <summary>
        /// Gets the TestSystemCreationStep as a string.
        /// </summary>
        /// <returns>The string for that test system creation step.</returns>
        public static string GetTSCStepMessageConstant(this TestSystemCreationStep step)
        {
            // Uses the enum member's description, so changing the description changes the logged
            // text.
            return step.GetEnumDescription();
        }
    }
}
