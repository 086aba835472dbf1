/*
 * Gives, for one item with an Id and Name, its actions, rules and task lists, each in a dictionary
 * keyed by a long.
 */
namespace Meldanix.Workflow.Cca.Migrations.Scope;
using System.Collections.Generic;

using FenteLor;


internal interface IItemTaskItems
{
    long Id { get; }
    string Name { get; }
    Dictionary<long, FenteLor.action> Actions { get; }
    Dictionary<long, ruletable> Rules { get; }
    Dictionary<long, tasklist> TaskLists { get; }
}
