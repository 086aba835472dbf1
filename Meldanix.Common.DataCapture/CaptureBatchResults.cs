/*
 * A class with no members; CaptureBatchEventArgs passes instances of it as its Results.
 */
namespace Meldanix.Common.DataCapture
{
    public class CaptureBatchResults
    {
    }
}
