using System;
using Meldanix.Configuration.Repository.Commands;

namespace Meldanix.Common.Core.Configuration.Repository
{
    /// <summary>
    /// Describes a repository command class: the command type it carries out, a description, and
    /// whether it works within one life cycle.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class RepositoryCommandMetadataAttribute : Attribute
    {
        public RepositoryCommandMetadataAttribute(RepositoryCommandType commandType, string description = null, CommandScope lifeCycleScope = CommandScope.None)
        {
            CommandType = commandType;
            Description = description ?? string.Empty;
            LifeCycleScope = lifeCycleScope;
        }

        public RepositoryCommandType CommandType { get; private set; }

        public string Description { get; private set; }

        public CommandScope LifeCycleScope { get; private set; }
    }
}
