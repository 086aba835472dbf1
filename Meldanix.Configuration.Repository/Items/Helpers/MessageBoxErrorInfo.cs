/*
 * Read-only holder for a message-box error: a message, optional detail content that defaults to an
 * empty string, and optional related repository items that default to null, so readers of
 * RepositoryItems must allow for null.
 */
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class MessageBoxErrorInfo
    {
        private string _message;
        private string _content;
        private IEnumerable<RepositoryItem> _repositoryItems;

        public string Message { get { return _message; } }

        public string Content { get { return _content; } }

        public IEnumerable<RepositoryItem> RepositoryItems { get { return _repositoryItems; } }

        public MessageBoxErrorInfo(string message, string content = "", IEnumerable<RepositoryItem> repositoryItems = null)
        {
            _message = message;
            _content = content;
            _repositoryItems = repositoryItems;
        }
    }
}
