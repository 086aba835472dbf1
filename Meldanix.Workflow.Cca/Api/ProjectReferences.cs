// This file exists to ensure that Visual Studio references the projects containing types that are indirectly used by
// the Workflow.Cca.Api assembly. This is necessary because when building the API assembly MSBuild requires references
// to every type (directly or indirectly) used by the API assembly. That includes internal types (ex: internal methods
// in the API that use internal types from other assemblies).
//
// The consequence of not referencing these projects is that Visual Studio will complain during the build that it
// cannot find certain types. It is important to note that the build is ultimately successful, but this file reduces
// the number of scary build errors that are reported in Visual Studio.

using Meldanix.Workflow.Cca.Migrations;
using Meldanix.Workflow.Cca.SystemIssues;

namespace Meldanix.Workflow.Cca.Api
{
    /// <summary>
    /// Intentionally empty. The using directives above are what matter here, not this type.
    /// </summary>
    public class ProjectReferences
    {
    }
}
