/*
 * One result key, "Placeholders", the same string the script receives as a parameter.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.DocumentComposition
{
    public static class ResultNames
    {
        public static class IDocCompTemplateEventScript
        {
            public const string Placeholders = "Placeholders";
        }
    }
}
