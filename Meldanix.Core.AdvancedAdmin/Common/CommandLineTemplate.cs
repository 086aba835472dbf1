/*
 * Describes one command: its id, its invariant and local names, whether it needs admin rights, and
 * its parameters keyed by name. The constructor rejects an identity with a blank name or local
 * name. It then copies the given parameters into a dictionary, skipping blank names and throwing
 * on duplicates.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    public class CommandLineTemplate
    {
        public const string AnyCharacterPattern = "^.+$";
        /// <summary>
        /// Digits only, so signs, spaces and decimal points fail; AnyCharacterPattern above only
        /// demands at least one character.
        /// </summary>
        public const string NumericPattern = "^[0-9]+$";

        private readonly CommandId _commandId = CommandId.Unknown;
        public CommandId CommandId => _commandId;

        private readonly string _name = null;
        public string Name => _name;

        private readonly string _localName = null;
        public string LocalName => _localName;

        /// <summary>
        /// Keys compare case-insensitively with invariant culture, so "Path" and "PATH" are the
        /// same parameter for lookups and for the duplicate check.
        /// </summary>
        private readonly Dictionary<string, CommandLineParameter> _parameters = new Dictionary<string, CommandLineParameter>(System.StringComparer.InvariantCultureIgnoreCase);
        public Dictionary<string, CommandLineParameter> Parameters => _parameters;

        private readonly bool _requiresAdminRights = true;
        public bool RequiresAdminRights => _requiresAdminRights;


        public CommandLineTemplate(CommandIdentity info, List<CommandLineParameter> rawparameters, bool requiresadminrights) 
        {
            Guard.VerifyArgumentNotNull(info, nameof(info));
            Guard.StringIsNotNullOrWhitespace(info.Name, nameof(info.Name));
            Guard.StringIsNotNullOrWhitespace(info.LocalName, nameof(info.LocalName));
            _commandId = info.Id;
            _name = info.Name;
            _localName = info.LocalName;

            // A null list gives a command with no parameters.
            if (rawparameters != null)
            {
                foreach (var parameter in rawparameters)
                {
                    if (string.IsNullOrWhiteSpace(parameter.Name))
                    {
                        Utilities.Log(LogLevel.Warning, $"Command {CommandId} Empty parameter name");
                    }
                    else
                    {
                        CommandLineParameter dummy = null;
                        // Checked before Add, so a repeated name in any letter case raises a
                        // DeployerException with the Duplicate subcode instead of the dictionary's
                        // own exception.
                        if (_parameters.TryGetValue(parameter.Name, out dummy))
                        {
                            throw new DeployerException(DeployerMessageCode.CommandLineArgs, DeployerMessageSubCode.Duplicate, $"Command {CommandId} Duplicate Parameter  \"{parameter.Name}\"");
                        }
                        _parameters.Add(parameter.Name, parameter);
                    }
                }
            }

            _requiresAdminRights = requiresadminrights;
        }
    }
}
