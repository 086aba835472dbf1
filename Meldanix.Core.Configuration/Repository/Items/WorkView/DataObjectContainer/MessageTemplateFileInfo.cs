/*
 * Holds a message template's addressing, subject and body text as six mutable strings, with no
 * validation or formatting of their values.
 */
namespace Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer
{
    internal class MessageTemplateFileInfo
    {
        /// <summary>
        /// The fields start as empty strings, so a default-constructed instance returns empty
        /// rather than null from every getter.
        /// </summary>
        private string _to = string.Empty;
        private string _cc = string.Empty;
        private string _bcc = string.Empty;
        private string _from = string.Empty;
        private string _message = string.Empty;
        private string _subject = string.Empty;

        internal MessageTemplateFileInfo()
        {
        }

        /// <summary>
        /// Arguments are stored as given, so passing null here or through a setter makes that
        /// getter return null despite the empty-string defaults.
        /// </summary>
        internal MessageTemplateFileInfo(
            string to,
            string cc,
            string bcc,
            string from,
            string subject,
            string message)
        {
            _to = to;
            _cc = cc;
            _bcc = bcc;
            _from = from;
            _subject = subject;
            _message = message;
        }

        public string To
        {
            get { return _to; }
            set { _to = value; }
        }

        public string Cc
        {
            get { return _cc; }
            set { _cc = value; }
        }

        public string Bcc
        {
            get { return _bcc; }
            set { _bcc = value; }
        }

        public string From
        {
            get { return _from; }
            set { _from = value; }
        }

        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
}
