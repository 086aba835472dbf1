/*
 * Turns an IV3Component data record into an IComponent.
 */
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Solutions
{
	public interface IComponentFactory
	{
		IComponent GetComponent(IV3Component component);
	}
}
