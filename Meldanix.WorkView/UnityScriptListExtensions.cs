namespace Meldanix.WorkView
{
    /// <summary>
    /// Lookups over a class's or filter's unity scripts.
    /// </summary>
    public static class UnityScriptListExtensions
    {
        /// <summary>
        /// The first script of the given type, or null when the list holds none.
        /// </summary>
        public static IUnityScript FindBy(this ICoreObjectList<IUnityScript> scripts, UnityScriptType scriptType)
        {
            if (scripts == null)
            {
                return null;
            }
            foreach (IUnityScript script in scripts)
            {
                if (script.ScriptType == scriptType)
                {
                    return script;
                }
            }
            return null;
        }
    }
}
