/*
 * Declares an empty public class that has no fields, methods or behaviour.
 */
namespace Meldanix.Rendering.PDFService
{
    public class PDFServiceBuildHook
    {
    }
}
