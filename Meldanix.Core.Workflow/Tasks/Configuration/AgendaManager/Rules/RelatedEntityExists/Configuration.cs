namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Rules.RelatedEntityExists
{
    /// <summary>
    /// The Agenda Manager related entity exists rule configuration.
    /// </summary>
    public class Configuration : global::Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists.Configuration
    {
        /// <summary>
        /// Adds no members; it exists so the Agenda Manager rule has its own configuration type.
        /// </summary>
        public Configuration()
            : base()
        {
        }
    }
}
