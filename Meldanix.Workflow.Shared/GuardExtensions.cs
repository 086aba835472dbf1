namespace Meldanix.Workflow.Shared
{
    /// <summary>
    /// The argument checks of <see cref="Guard"/> in the form callers write on the argument itself
    /// (<c>session.VerifyArgumentNotNull(nameof(session))</c>, <c>flags.DoNotVerify()</c>).
    /// </summary>
    public static class GuardExtensions
    {
        /// <summary>
        /// Marks the argument as deliberately unchecked; see <see cref="Guard.DoNotVerify{T}"/>.
        /// </summary>
        public static void DoNotVerify<T>(this T paramValue)
        {
            Guard.DoNotVerify(paramValue);
        }

        /// <summary>
        /// Throws when the argument is null; see <see cref="Guard.VerifyArgumentNotNull{T}"/>.
        /// </summary>
        public static void VerifyArgumentNotNull<T>(this T paramValue, string paramName = null, string message = null,
            params object[] parameters)
        {
            Guard.VerifyArgumentNotNull(paramValue, paramName, message, parameters);
        }
    }
}
