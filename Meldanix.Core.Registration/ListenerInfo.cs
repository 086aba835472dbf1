/*
 * Holds a listener class string and a type string, both stored exactly as passed to the
 * constructor, with no checks.
 */
namespace Meldanix.Core.Registration
{
    internal class ListenerInfo
    {
        internal string ListenerClass;
        internal string TypeString;

        internal ListenerInfo(string listenerClass, string type)
        {
            this.ListenerClass = listenerClass;
            this.TypeString = type;
        }

    }
}
