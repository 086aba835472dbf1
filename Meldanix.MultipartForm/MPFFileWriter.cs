/*
 * Declares an internal class with no members, so it holds no state.
 */
namespace Meldanix.MultipartForm
{
    class MPFFileWriter
    {
    }
}
