/*
 * Identifier kinds for assigning-authority initialization; None is 0 and the enum's default, and
 * the others run from 1 to 7.
 */
namespace Meldanix.Common.Core.Healthcare
{
    public enum AssigningAuthorityInitializerIdentifierType
    {
        None,
        Dictated,
        Coded,
        Numeric,
        Document,
        HL7Root,
        ResultsRoot,
        ImageRoot
    }
}
