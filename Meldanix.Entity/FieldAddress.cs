/*
 * Parses dotted field addresses such as "a.b.c" relative to a base entity type and resolves them
 * through a type repository. Each segment before the last names a field whose related type, or
 * after a ':' a type or relationship, becomes the current type; the last segment is looked up as a
 * field on that final type. Parsing is done by getNextAddressComponent, which
 * ResolveFinalFieldType and BreakIntoParts share. Static helpers split association addresses and
 * dotted addresses without needing an instance.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Entity
{
    internal class FieldAddress
    {
        /// <summary>
        /// Filled in lazily by LocalAddress; null means not computed yet.
        /// </summary>
        private string _localAddress;
        /// <summary>
        /// -1 marks the count as not computed yet.
        /// </summary>
        private long _fragmentCount = -1;

        public FieldAddress(EntityType baseType, string address)
        {
            this.BaseType = baseType;
            this.Address = address;
        }

        public string Address { get; private set; }

        public EntityType BaseType { get; private set; }

        /// <summary>
        /// Text before the first '.', or the whole address if there is none: "a.b.c" gives "a".
        /// </summary>
        public string LocalAddress
        {
            get
            {
                if (this._localAddress == null)
                {
                    int length = this.Address.IndexOf('.');
                    this._localAddress = length >= 0 ? this.Address.Substring(0, length) : this.Address;
                }
                return this._localAddress;
            }
        }

        /// <summary>
        /// One more than the number of '.' characters: "a.b.c" gives 3 and "a" gives 1. Each match
        /// moves the search one past the dot so it is not found again.
        /// </summary>
        public long FragmentCount
        {
            get
            {
                if (this._fragmentCount == -1L)
                {
                    this._fragmentCount = 1L;
                    int num = 0;
                    while (num >= 0)
                    {
                        num = this.Address.IndexOf('.', num);
                        if (num >= 0)
                        {
                            ++this._fragmentCount;
                            ++num;
                        }
                    }
                }
                return this._fragmentCount;
            }
        }

        /// <summary>
        /// Resolves every component except the last, since the last names the field itself. For
        /// "x.y" only "x" is resolved; for a single component "x" the base type is returned
        /// unchanged.
        /// </summary>
        public EntityType ResolveFinalFieldType(TypeRepository repository)
        {
            EntityType entityType = this.BaseType;
            int start = 0;
            string component = this.getNextAddressComponent(ref start);
            for (; start < this.Address.Length; component = this.getNextAddressComponent(ref start))
                entityType = this.getTypeOfComponent(repository, entityType, component);
            return entityType;
        }

        /// <summary>
        /// Splits on '.' and before ':', keeping the ':' on the following part: "x.y:z" gives "x",
        /// "y", ":z".
        /// </summary>
        public static string[] BreakIntoParts(string source)
        {
            List<string> stringList = new List<string>();
            // A throwaway instance with no base type, used only for its component scanner.
            FieldAddress fieldAddress = new FieldAddress((EntityType)null, source);
            int start = 0;
            while (start < source.Length)
            {
                string component = fieldAddress.getNextAddressComponent(ref start);
                stringList.Add(component);
            }
            return stringList.ToArray();
        }

        private EntityType getTypeOfComponent(
          TypeRepository repository,
          EntityType baseType,
          string component)
        {
            EntityType entityType = baseType;
            // A ':' component is tried first as a type name in the repository and only then as a
            // relationship on the current type; anything else is treated as a field on the current
            // type.
            if (component[0] == ':')
            {
                component = component.Substring(1);
                EntityType currentType = entityType;
                entityType = repository.GetType(component);
                if (entityType == null)
                {
                    Relationship relationship = currentType.Relationships.Find(component);
                    if (relationship == null)
                        throw new Exception(string.Format("Failed to locate the specified relationship '{0}' on the current Type '{1}'.", component, currentType.Name));
                    string relatedTypeName = relationship.RelatedTypeName;
                    entityType = repository.GetType(relatedTypeName);
                }
            }
            else
                entityType = this.findRelatedType(repository, entityType, component);
            return entityType;
        }

        /// <summary>
        /// Scans from one past start to the next ':' or '.', so the character at start is always
        /// included even if it is ':'. A '.' is skipped for the next call, but a ':' is left in
        /// place to begin the next component. Tracing "x.y:z": start 0 gives "x" and start 2, then
        /// "y" with start 3, then ":z" with start 5, the length.
        /// </summary>
        private string getNextAddressComponent(ref int start)
        {
            int num = start + 1;
            for (; num < this.Address.Length; ++num)
            {
                char ch = this.Address[num];
                if (ch == ':' || ch == '.')
                    break;
            }
            string nextAddressComponent;
            if (num < this.Address.Length)
            {
                nextAddressComponent = this.Address.Substring(start, num - start);
                if (this.Address[num] == '.')
                    ++num;
            }
            else
                nextAddressComponent = this.Address.Substring(start);
            start = num;
            return nextAddressComponent;
        }

        private EntityType findRelatedType(
          TypeRepository repository,
          EntityType currentType,
          string fieldName)
        {
            EntityType entityType = null;
            EntityField field = null;
            // With a ':' prefix, a relationship of that name is tried before a dependent type of
            // that name.
            if (fieldName.Length > 0 && fieldName[0] == ':')
            {
                fieldName = fieldName.Substring(1);
                Relationship relationship = currentType.Relationships.Find(fieldName);
                entityType = relationship != null ? repository.GetType(relationship.RelatedTypeName) : currentType.DependentTypes.Find(fieldName);
            }
            else
            {
                if (!currentType.TryGetField(fieldName, out field))
                    throw new InvalidOperationException(string.Format("Failed to locate the specified Field '{0}' on the current Type '{1}'.", fieldName, currentType.Name));
                // The field's related type ID must name a known type, since a further segment
                // follows this field.
                if (!repository.TryGetEntityType(field.RelatedTypeID, out entityType))
                    throw new InvalidOperationException(string.Format("Invalid TypeID '{0}' specified on Field '{1}' - field is not defined as a relationship and cannot have dot-fields appearing after it.", field.RelatedTypeID, field.DisplayName));
            }
            return entityType;
        }

        /// <summary>
        /// Throws with the last segment and the final type in the message when the field is
        /// missing; TryResolveFinalField returns null instead.
        /// </summary>
        public EntityField ResolveFinalField(TypeRepository repository)
        {
            EntityField entityField = this.tryResolveFinalField(repository);
            if (entityField == null)
            {
                EntityType finalFieldType = this.ResolveFinalFieldType(repository);
                string[] strArray = this.Address.Split('.');
                string str = strArray[strArray.Length - 1];
                throw new InvalidOperationException(string.Format("Failed to locate Field '{0}' on Type '{1}'.", str, finalFieldType.Name));
            }
            return entityField;
        }

        public EntityField TryResolveFinalField(TypeRepository repository)
        {
            return this.tryResolveFinalField(repository);
        }

        /// <summary>
        /// The field name is the text after the last '.', looked up on the type
        /// ResolveFinalFieldType produces; a type that cannot be resolved along the path still
        /// throws.
        /// </summary>
        private EntityField tryResolveFinalField(TypeRepository repository)
        {
            EntityType finalFieldType = this.ResolveFinalFieldType(repository);
            string[] strArray = this.Address.Split('.');
            string address = strArray[strArray.Length - 1];
            EntityField field = null;
            finalFieldType.TryGetField(address, out field);
            return field;
        }

        /// <summary>
        /// Splits an association address around its last ':' into the field name after it and a
        /// prefix before it, returning false with every ref argument unchanged when there is no
        /// ':'. The prefix is "Type", "local@Type" or "local/assoc@Type", where local is the key on
        /// the base type and assoc the foreign key in the association type.
        /// </summary>
        public static bool ResolveAssociationAddressParts(
          EntityType baseType,
          string sourceAddress,
          ref string typeName,
          ref string fieldName,
          ref string localKey,
          ref string assocKey)
        {
            int colonIndex = sourceAddress.LastIndexOf(':');
            if (colonIndex == -1)
                return false;
            fieldName = sourceAddress.Substring(colonIndex + 1);
            // colonIndex - 1 also drops the character just before ':', and it throws if ':' is the first
            // character.
            string sourceAddress1 = sourceAddress.Substring(0, colonIndex - 1);
            int atIndex = sourceAddress1.IndexOf('@');
            // Without '@' the local key is the base type's primary key and the association key is
            // the first field of the named type that relates to the base type.
            if (atIndex == -1)
            {
                typeName = sourceAddress1;
                localKey = baseType.PrimaryKey.Name;
                assocKey = baseType.Repository.GetType(typeName).FindRelationshipFields(baseType)[0].Name;
            }
            else
            {
                typeName = sourceAddress1.Substring(atIndex + 1);
                localKey = sourceAddress1.Substring(0, atIndex);
                int slashIndex = localKey.IndexOf('/');
                // With only a local key, the named type must have exactly one field relating to
                // the base type; zero or several throw. For the prefix "loc/fk@Tp" the split gives
                // localKey "loc" and assocKey "fk".
                if (slashIndex == -1)
                {
                    EntityFieldList entityFieldList = baseType.Repository.GetType(typeName).FindRelationshipFields(baseType);
                    if (entityFieldList.Count > 1)
                        throw new InvalidOperationException(string.Format("Ambiguous association foreign key for data address '{0}'.", sourceAddress1));
                    if (entityFieldList.Count == 0)
                        throw new InvalidOperationException(string.Format("No matching foreign key found in association table for data address '{0}'.", sourceAddress1));
                    assocKey = entityFieldList[0].Name;
                }
                else
                {
                    assocKey = localKey.Substring(slashIndex + 1);
                    localKey = localKey.Substring(0, slashIndex);
                }
            }
            return true;
        }

        /// <summary>
        /// Everything before the last '.': "a.b.c" gives "a.b"; null when there is no '.'.
        /// </summary>
        public static string GetTypeAddress(string dataAddress)
        {
            int length = dataAddress.LastIndexOf('.');
            return length == -1 ? (string)null : dataAddress.Substring(0, length);
        }

        /// <summary>
        /// Text after the last '.': "a.b.c" gives "c"; with no '.' the whole string.
        /// </summary>
        public static string GetFieldAddress(string dataAddress)
        {
            int num = dataAddress.LastIndexOf('.');
            return num == -1 ? dataAddress : dataAddress.Substring(num + 1);
        }
    }
}
