/*
 * Pairs a relative file path with an offset into it.
 */
namespace Meldanix.Integrations.TPE
{
    internal struct SimpleConcatGroup
    {
        internal string RelativePath;
        internal long Offset;
    }
}
