/*
 * Internal contract that stores a class's width, height and x/y position for a session.
 */
using Meldanix.WorkView.InterfaceServices.Interfaces;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    internal interface IClassUserPositionService
    {
        void Set(Meldanix.ISession session, long classId, long width, long height, long xPos, long yPos);
    }
}
