/*
 * Typed list of keyword scan positions used by the batch save, update and remove calls.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    public class KeywordScanPositionList : DataObjectList<KeywordScanPosition>
    {
    }
}
