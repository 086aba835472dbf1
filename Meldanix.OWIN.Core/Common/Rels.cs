/*
 * Shared well-known relations. Self has no curie and renders as "self".
 */
namespace Meldanix.OWIN.Core.Common
{
    public static class Rels
    {
        public static readonly Rel Self = new Rel("self");
    }
}
