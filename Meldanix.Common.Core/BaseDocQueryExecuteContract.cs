/*
 * Declares an empty class with no members or behavior.
 */
namespace Meldanix.Common.Core
{
    public class BaseDocQueryExecuteContract
    {
    }
}
