/*
 * Handler type for a stopped-service notification that takes only the event arguments and no
 * sender object, unlike the usual EventHandler shape.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Events
{
    public delegate void ServiceStoppedEventHandler(ServiceStoppedEventArgs args);
}
