/*
 * Attribute tagging a class with one or more entity type names; subclasses do not inherit it.
 */
using System;

namespace Meldanix.Entity
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class EntityTypeAttribute : Attribute
    {
        public EntityTypeAttribute(string name) => this.Name = name;

        public string Name { get; private set; }
    }
}
