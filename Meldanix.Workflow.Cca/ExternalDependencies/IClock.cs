/*
 * Gives access to the current date and time as a DateTimeOffset.
 */
namespace Meldanix.Workflow.Cca.ExternalDependencies;
using System;

internal interface IClock
{
    DateTimeOffset GetDateTime();
}
