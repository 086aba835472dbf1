/*
 * Holds command templates keyed by command id and resolves a typed command word to its template.
 * Append fills the id dictionary and two name indexes. TryGetCommandTemplate looks a word up by
 * invariant name, then by local name, and maps the id it finds back to a template. Both
 * constructors register "?" as a name for the help command before any templates are appended.
 */
using System.Collections.Generic;
using System.Globalization;
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    public class CommandLineTemplateCollection : Dictionary<CommandId, CommandLineTemplate>
    {
        private const string _helpCommand = "?";
        /// <summary>
        /// Both indexes are keyed by lowercased names: the first with invariant casing, the second
        /// with the current culture's casing.
        /// </summary>
        private readonly Dictionary<string, CommandId> _byName = new Dictionary<string, CommandId>();
        private readonly Dictionary<string, CommandId> _byLocalName = new Dictionary<string, CommandId>();

        public CommandLineTemplateCollection(List<CommandLineTemplate> rawtemplates)
        {
            Guard.VerifyArgumentNotNull(rawtemplates, nameof(rawtemplates));

            // Runs before Append, so a template whose name lowercases to "?" fails in Append with
            // a duplicate-key exception.
            addAdditionalHelpCommands();
            Append(rawtemplates);
        }

        public CommandLineTemplateCollection(CommandLineTemplateCollection existing, List<CommandLineTemplate> rawtemplates)
        {
            Guard.VerifyArgumentNotNull(existing, nameof(existing));
            Guard.VerifyArgumentNotNull(rawtemplates, nameof(rawtemplates));

            addAdditionalHelpCommands();
            // Existing templates are appended again, so any clash between them and the new ones
            // raises the same duplicate errors.
            Append(existing.Values);
            Append(rawtemplates);
        }

        public void Append(IEnumerable<CommandLineTemplate> rawtemplates)
        {
            Guard.VerifyArgumentNotNull(rawtemplates, nameof(rawtemplates));

            foreach (var template in rawtemplates)
            {
                CommandLineTemplate dummy = null;
                // Ids are checked and added one template at a time, so a duplicate id throws after
                // earlier templates of the same batch are already in the collection.
                if (this.TryGetValue(template.CommandId, out dummy))
                {
                    throw new DeployerException(DeployerMessageCode.CommandLineArgs, DeployerMessageSubCode.Duplicate, $"Duplicate Command  \"{template.CommandId}\"");
                }
                this.Add(template.CommandId, template);
            }

            // A second pass over the same sequence fills the name indexes, so rawtemplates is
            // enumerated twice.
            foreach (var command in rawtemplates)
            {
                _byName.Add(command.Name.ToLowerInvariant(), command.CommandId);
                _byLocalName.Add(command.LocalName.ToLower(CultureInfo.CurrentCulture), command.CommandId);
            }
        }

        public bool TryGetCommandTemplate(string name, out CommandLineTemplate template)
        {
            bool found = false;
            CommandId commandid = CommandId.Unknown;
            
            template = null;
            bool localFound = _byName.TryGetValue(name.ToLowerInvariant(), out commandid);
            if (!localFound)
            {
                localFound = _byLocalName.TryGetValue(name.ToLower(CultureInfo.CurrentCulture), out commandid);
            }

            // "?" yields CommandId.Help, and the method still returns false unless a template with
            // that id has been appended.
            if (localFound)
            {
                found = this.TryGetValue(commandid, out template);
            }

            return found;
        }

        private void addAdditionalHelpCommands()
        {
            if (!_byName.ContainsKey(_helpCommand))
            {
                _byName.Add(_helpCommand, CommandId.Help);
            }
            if (!_byLocalName.ContainsKey(_helpCommand))
            {
                _byLocalName.Add(_helpCommand, CommandId.Help);
            }
        }
    }
}
