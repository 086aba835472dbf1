/*
 * Names a category of system issues and supplies its repairers.
 */
namespace Meldanix.Workflow.Cca.SystemIssues;
using System.Collections.Generic;

internal interface ICategory
{
    string Id { get; }
    string Name { get; }

    IEnumerable<IRepairer> GetRepairers();
}
