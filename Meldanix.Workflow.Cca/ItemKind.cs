/*
 * Kinds of items; the scope migration report groups its entries by Action, Rule and TaskList and
 * prints no other kind.
 */
namespace Meldanix.Workflow.Cca
{
    internal enum ItemKind
    {
        LifeCycle,
        Queue,
        Timer,
        ApiTask,
        TaskList,
        Action,
        Rule,
        SystemTask,
        SystemEvent,
        WorkItemInRuleBasedQueue,
        KeywordType,
        Document,
        WorkItem,
        UserGroup,
        User,
        Role,
        State,
    }
}
