using System;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Represents an operation that has been enabled for use in scripting.
    /// </summary>
    public class ScriptedOperation
    {
        private long _id;
        private long _handlerID;
        private string _handlerClassName;
        private string _name;
        private string _interfaceName;
        private Common.ScriptedOperationType _type;

        /// <summary>
        /// Creates an instance of a ScriptedOperation.
        /// </summary>
        /// <param name="id">The id of the scripted operation record.</param>
        /// <param name="name">The name of the scripted operation.</param>
        /// <param name="interfaceName">The name of the interface containing the scripted operation.</param>
        /// <param name="type">The type of the scripted operation record.</param>
        public ScriptedOperation(
            long id,
            long handlerID,
            string name,
            string interfaceName,
            Common.ScriptedOperationType type)
        {
            _id = id;
            _handlerID = handlerID;
            // Records loaded by id start with an empty handler class name; the setter fills it in
            // later if it is needed.
            _handlerClassName = String.Empty;
            _name = name;
            _interfaceName = interfaceName;
            _type = type;
        }

        /// <summary>
        /// Creates an instance of a ScriptedOperation.
        /// </summary>
        /// <param name="name">The name of the scripted operation.</param>
        /// <param name="interfaceName">The name of the interface containing the scripted operation.</param>
        /// <param name="type">The type of the scripted operation record.</param>
        public ScriptedOperation(
            string handlerClassName,
            string name,
            string interfaceName,
            Common.ScriptedOperationType type)
        {
            // Operations built from a handler class name have no database record yet, so both ids
            // are 0.
            _id = 0;
            _handlerID = 0;
            _handlerClassName = handlerClassName;
            _name = name;
            _interfaceName = interfaceName;
            _type = type;
        }

        /// <summary>
        /// Gets the id of the scripted operation record.
        /// </summary>
        /// <returns>The id of the scripted operation record.</returns>
        public long ID
        {
            get { return _id; }
        }

        /// <summary>
        /// Gets the name of the scripted operation.
        /// </summary>
        /// <returns>The name of the scripted operation.</returns>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Gets the name of the interface containing the scripted operation.
        /// </summary>
        /// <returns>The name of the scripted operation's interface.</returns>
        public string InterfaceName
        {
            get { return _interfaceName; }
        }

        /// <summary>
        /// Gets the type of the scripted operation record.
        /// </summary>
        /// <returns>The type of the scripted operation record.</returns>
        public Common.ScriptedOperationType Type
        {
            get { return _type; }
        }

        /// <summary>
        /// Gets or sets the class name of the handler containing the scripted operation.
        /// </summary>
        /// <returns>The class name of the handler containing the scripted operation.</returns>
        public string HandlerClassName
        {
            get { return _handlerClassName; }
            set { _handlerClassName = value; }
        }
    }
}
