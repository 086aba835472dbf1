/*
 * Defines what writers read from a changed item: its action, type, id, name, table and log text.
 */
using Meldanix.Common.Core.ChangeControl;

namespace Meldanix.Configuration.ChangeRecorder
{
	public interface IChangeEventItem
	{
		string GetEventDescription();
		ChangeType GetChangeType();
		MigrationItemType GetTypeId();
		long GetItemId();
		string GetItemName();
		string GetTableName();
	}
}
