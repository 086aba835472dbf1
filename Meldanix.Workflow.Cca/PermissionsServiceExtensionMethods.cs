/*
 * Turns the boolean workflow-configuration check into a guard that throws a plain Exception, so
 * callers can stop before doing any work.
 */
using System;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca
{
    internal static class PermissionsServiceExtensionMethods
    {
        public static void VerifyCanConfigureWorkflow(this IPermissionsService permissions)
        {
            if (!permissions.CanConfigureWorkflow())
            {
                throw new Exception("You do not have rights to configure workflow");
            }
        }
    }
}
