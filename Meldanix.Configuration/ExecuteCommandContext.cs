namespace Meldanix.Configuration
{
    /// <summary>
    /// Class for passing information relevant to the execution of a
    /// Config command from client to server.
    /// </summary>
    public class ExecuteCommandContext
    {
        /// <summary>
        /// The internal constructor keeps instances from being created outside this assembly.
        /// </summary>
        internal ExecuteCommandContext()
        {
        }
    }
}
