using System;

namespace Meldanix.Unity.Logging.Messages
{
    internal class ContextWrapper
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContextWrapper"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public ContextWrapper(IMessage message)
        {
            if (message == null)
            {
                throw ArgumentExceptions.ObjectNull("message");
            }

            this.BaseMessage = message;

            // An existing context ID is restored; a value that is not a GUID throws here.
            string idValue = this.BaseMessage.GetValue("contextId", null as string);
            if (idValue != null)
            {
                this.ID = new Guid(idValue);
            }
        }

        /// <summary>
        /// Gets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public Guid? ID { get; private set; }

        /// <summary>
        /// Gets the parent message ID.
        /// </summary>
        /// <value>The parent message ID.</value>
        public Guid? ParentID
        {
            get
            {
                Guid? rvalue = null;
                // Checked the same way as the ID; a malformed value throws on each read.
                string parentId = this.BaseMessage.GetValue("contextParent", null) as string;
                if (parentId != null)
                {
                    rvalue = new Guid(parentId);
                }

                return rvalue;
            }
        }

        /// <summary>
        /// Gets the parent message.
        /// </summary>
        /// <value>The parent message.</value>
        public ContextWrapper ParentMessage { get; private set; }

        /// <summary>
        /// Gets or sets the sequence.
        /// </summary>
        /// <value>The sequence.</value>
        public long Sequence
        {
            // Write-only; values are held on the wrapped message, which outputs them.
            set
            {
                this.BaseMessage.Sequence = value;
            }
        }

        /// <summary>
        /// Local Sequence
        /// </summary>
        public long LocalSequence
        {
            set
            {
                this.BaseMessage.LocalSequence = value;
            }
        }
        
        /// <summary>
        /// Sets the process ID.
        /// </summary>
        public long ProcessID
        {
            set
            {
                this.BaseMessage.ProcessID = value;
            }
        }

        /// <summary>
        /// Gets the <see cref="System.String"/> with the specified key.
        /// </summary>
        /// <value>The <see cref="System.String"/>.</value>
        /// <param name="key">The key.</param>
        /// <returns>The value stored under the key.</returns>
        public string this[string key]
        {
            get { return this.BaseMessage[key]; }
            set { this.BaseMessage[key] = value; }
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public IMessage BaseMessage { get; }

        /// <summary>
        /// Gets or sets the time span.
        /// </summary>
        /// <value>The time span.</value>
        public TimeSpan TimeSpan
        {
            set
            {
                this.BaseMessage.TimeSpan = value;
            }
        }

        /// <summary>
        /// Initializes the context.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="parent">The parent.</param>
        public void InitializeContext(Guid id, ContextWrapper parent)
        {
            this.ID = id;

            // Written as text so the ID travels in the message dictionary and can be read back by
            // a new wrapper.
            this.BaseMessage["contextId"] = id.ToString();

            if (parent != null)
            {
                // A parent without an ID writes the all-zero GUID as parent.
                this.BaseMessage["contextParent"] = parent.ID.GetValueOrDefault().ToString();
                this.ParentMessage = parent;
            }
        }
    }
}
