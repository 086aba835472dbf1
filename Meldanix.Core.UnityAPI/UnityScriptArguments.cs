namespace Meldanix.Core.UnityAPI
{
    /// <summary>
    /// Base class of UnityScriptArguments
    /// </summary>
    public abstract class UnityScriptArguments
    {
        /// <summary>
        /// UnityScriptArguments class constructor
        /// </summary>
        protected UnityScriptArguments()
        {
        }
    }
}
