/*
 * One destination to which a ChangeRecorder hands each ChangeEvent.
 */
namespace Meldanix.Configuration.ChangeRecorder
{
	public interface IChangeWriter
	{
		void PersistChangeEvent(ChangeEvent set);
	}
}
