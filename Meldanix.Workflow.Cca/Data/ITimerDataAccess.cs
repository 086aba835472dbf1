/*
 * Declares timer deletion through a scheduler administration object, either on its own or inside a
 * caller-supplied database transaction.
 */
using System.Data.Common;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.Data
{
    internal interface ITimerDataAccess
    {
        void Delete( IUnitySchedulerAdministration admin, long id );

        void Delete( DbTransaction transaction, IUnitySchedulerAdministration admin, long id );
    }
}
