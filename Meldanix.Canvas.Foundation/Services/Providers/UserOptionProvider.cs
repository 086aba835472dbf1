/*
 * Reads a boolean user option by name through a UserOptionModule built from the session.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Core.Canvas.UserOptions;
using System.Linq;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class UserOptionProvider : IUserOptionProvider
    {
        private readonly Session _session;

        public UserOptionProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
        }

        public bool GetOption(string userOption)
        {
            // All options are loaded on every call. First throws InvalidOperationException when no
            // option has the name, and the cast throws when the value is not a boolean.
            return (bool)new UserOptionModule(_session).LoadUserOptions().Where(u => u.Name == userOption.ToString()).First().Value;
        }
    }
}
