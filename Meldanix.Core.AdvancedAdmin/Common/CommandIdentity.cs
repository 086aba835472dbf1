/*
 * Holds fixed command identities, each an id with two non-blank names, and indexes them by id in a
 * dictionary. Its constructor rejects a repeated id with a DeployerException instead of
 * overwriting the earlier entry.
 */
using System.Collections.Generic;

using Meldanix.Core.AdvancedAdmin.Common.Exceptions;
using Meldanix.Core.AdvancedAdmin.Common.Enumerations;
using Meldanix.Common;

namespace Meldanix.Core.AdvancedAdmin.Common
{
    public class CommandIdentity
    {
        private readonly CommandId _id = CommandId.Unknown;
        private readonly string _name = null;
        private readonly string _localName  = null;

        /// <summary>
        /// Both names must be non-null and not whitespace; the id is taken as given, so
        /// CommandId.Unknown is accepted.
        /// </summary>
        public CommandIdentity(CommandId id, string name, string localname)
        {
            Guard.StringIsNotNullOrWhitespace(name, "name");
            Guard.StringIsNotNullOrWhitespace(localname, "localname");

            _id = id;
            _name = name;
            _localName = localname;
        }

        public CommandId Id
        {
            get { return _id; }
        }
        public string Name
        {
            get { return _name; }
        }
        public string LocalName
        {
            get { return _localName; }
        }
    }

    /// <summary>
    /// dictionary of deployer command infos
    /// </summary>
    public class CommonCommandInfoCollection : Dictionary<CommandId, CommandIdentity>
    {
        public CommonCommandInfoCollection(List<CommandIdentity> rawinfos)
        {
            Guard.VerifyArgumentNotNull(rawinfos, null);

            foreach (CommandIdentity rawinfo in rawinfos)
            {
                CommandIdentity existinginfo = null;
                // TryGetValue is checked before Add so that a repeated id fails with a
                // DeployerException naming the id, not with Add's own ArgumentException; for ids
                // A, B, A the third entry throws and no collection is produced.
                if (this.TryGetValue(rawinfo.Id, out existinginfo))
                {
                    throw new DeployerException(DeployerMessageCode.CommandLineArgs, DeployerMessageSubCode.Duplicate, string.Format("Duplicate Command Info \"{0}\"", rawinfo.Id));
                }

                this.Add(rawinfo.Id, rawinfo);
            }
        }
    }

}
