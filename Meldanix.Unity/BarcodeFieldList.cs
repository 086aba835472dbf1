/*
 * An indexed list of BarcodeField entries that adds no members of its own.
 */
namespace Meldanix.Unity
{
	internal sealed class BarcodeFieldList : IndexedList<BarcodeField>
	{
	}
}
