/*
 * Defines segment kinds; with no zero member, a default value matches no name.
 */
namespace Meldanix.Integrations.Server {
    public enum segmentType {
        XsdFile = 1,
    }
}
