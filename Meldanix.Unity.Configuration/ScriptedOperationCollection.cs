using System.Collections.Generic;
using System;

namespace Meldanix.Unity.Configuration
{
    /// <summary>
    /// Allows an operation administrator to configure operation options availble to scripts.
    /// </summary>
    public class ScriptedOperationCollection
    {
        /// <summary>
        /// Names are unique ignoring case under the current culture, while the interface map is
        /// case-sensitive.
        /// </summary>
        private Dictionary<string, ScriptedOperation> _nameMap = new Dictionary<string, ScriptedOperation>(StringComparer.CurrentCultureIgnoreCase);
        private Dictionary<string, List<ScriptedOperation>> _interfaceMap = new Dictionary<string, List<ScriptedOperation>>();

        /// <summary>
        /// Tries to add an operation to the client.
        /// </summary>
        /// <param name="op"></param>
        public void Add(ScriptedOperation op)
        {
            // Add throws on a duplicate name; TryAdd returns false and leaves both maps unchanged.
            if(!TryAdd(op))
            {
                throw new ArgumentException("Cannot have two different scripted operations with the same name!");
            }
        }

        /// <summary>
        /// Tries to add an operation to the client.
        /// </summary>
        /// <param name="op"></param>
        public bool TryAdd(ScriptedOperation op)
        {
            bool rv = false;
            if(!_nameMap.ContainsKey(op.Name))
            {
                _nameMap.Add(op.Name, op);
                List<ScriptedOperation> interfaceList = null;
                if(!_interfaceMap.TryGetValue(op.InterfaceName, out interfaceList))
                {
                    interfaceList = new List<ScriptedOperation>();
                    _interfaceMap.Add(op.InterfaceName, interfaceList);
                }
                // The interface list is only updated after the name is accepted, so both maps
                // always hold the same operations.
                interfaceList.Add(op);
                rv = true;
            }

            return rv;
        }

        /// <summary>
        /// Retrieves a configured operation by its name.
        /// </summary>
        /// <param name="name">The name of the operation.</param>
        /// <returns>The operation if it exists, null otherwise.</returns>
        public ScriptedOperation GetOperationByName(string name)
        {
            ScriptedOperation op = null;
            _nameMap.TryGetValue(name, out op);
            return op;
        }

        /// <summary>
        /// Provides all operations configured for an interface.
        /// </summary>
        /// <param name="interfaceName">The name of the interface.</param>
        /// <returns>A list of operations for the configured interface operation.</returns>
        public List<ScriptedOperation> GetOperationsForInterface(string interfaceName)
        {
            List<ScriptedOperation> operations = null;
            // An unknown interface gets a new empty list. A known one returns the stored list
            // itself, so changes made by the caller change the collection.
            if(!_interfaceMap.TryGetValue(interfaceName, out operations))
            {
                // return an empty list
                operations = new List<ScriptedOperation>();
            }

            return operations;
        }
    }
}
