using System;
using System.Collections.Generic;

namespace Meldanix.Types.Emit
{
    public class ElementBuilderFactory
    {
        /// <summary>
        /// Builders are cached first by a hash of the options passed in, then by type. They are
        /// kept for the life of the process.
        /// </summary>
        private static Dictionary<int, Dictionary<Type, IElementBuilder>> _paramsToTypeToSerializer = new Dictionary<int, Dictionary<Type, IElementBuilder>>();

        private static Type TYPE_IELEMENTSERIALIZABLE = typeof(IElementSerializable);
        private static Type TYPE_IELEMENTDESERIALIZABLE = typeof(IElementDeserializable);
        
        /// <summary>
        /// <para>Retrieves a Serializer specialized for the given type. The type must have all of
        /// its parameters be Primitives or other Meldanix.Types, or the parameter specifics
        /// must be provided.</para>
        /// </summary>
        /// <typeparam name="T">The type of the object that is to be Serialized.</typeparam>
        /// <param name="excludedMembers">A collection of parameter names to exclude from the Serialized result.</param>
        /// <returns>A serializer for the given type.</returns>
        public static ElementBuilder<T> GetElementBuilder<T>(HashSet<string> excludedMembers)
        {
            Type t = typeof(T);
            int hashCode = 9183221;

            //Funky hash code calculation for quick lookup based on parameters passed in.
            int i = 0;
            foreach (string str in excludedMembers)
            {
                // Multiplication binds tighter than XOR, so each name's hash is scaled by 29^i
                // before the XOR: the first by 1, the second by 29, the third by 841.
                hashCode = hashCode ^ str.GetHashCode() * pow29(i++);
            }

            return new ElementBuilder<T>(getSerializer(hashCode, t, null, null, false, excludedMembers));
        }

        /// <summary>
        /// Returns 29 raised to the given power, wrapping within the int range.
        /// </summary>
        private static int pow29(int exponent)
        {
            int result = 1;
            for (int k = 0; k < exponent; k++)
            {
                result = unchecked(result * 29);
            }
            return result;
        }


        /// <summary>
        /// <para>Retrieves a Serializer specialized for the given type and given map. The type will
        /// have all of the parameter listed in listed in the map. Primitives or Meldanix.Types.</para>
        /// <para>Any values in the map will be used to map values together from the object to the Element.</para>
        /// </summary>
        /// <typeparam name="T">The type of the object that is to be Serialized.</typeparam>
        /// <param name="map">A Map of the parameters to Serialize</param>
        /// <returns>A serializer for the given type</returns>
        public static ElementBuilder<T> GetElementBuilder<T>(EmitMap map)
        {
            return GetElementBuilder<T>(map, true);
        }

        /// <summary>
        /// <para>Only available for Null/Non-Existing parameters on the Element. Can not be postitive AND used to Map elements together.</para>
        /// <para>Retrieves a Serializer specialized for the given type and given map. The type will
        /// have all of the parameter listed in listed in the map. Primitives or Meldanix.Types.</para>
        /// <para>Any values in the map will be used to map values together from the object to the Element.</para>
        /// <para>You may exclude all values that are not mapped by passing in false for the keepUnmappedParameters parameter.</para>
        /// </summary>
        /// <typeparam name="T">The type of the object that is to be Serialized.</typeparam>
        /// <param name="map">A Map of the parameters to Serialize</param>
        /// <returns>A serializer for the given type</returns>
        public static ElementBuilder<T> GetElementBuilder<T>(EmitMap map, bool keepUnmappedParameters)
        {
            if (map == null)
            {
                throw new ArgumentNullException("Map");
            }

            Type t = typeof(T);
            int hashCode = 0;

            //Funky hash code calculation for quick lookup based on parameters passed in.
            foreach (KeyValuePair<string, string> kvp in map.Map)
            {
                // XOR makes the result independent of the order the map is enumerated in. Scaling
                // each value's hash by 29 means that swapping a key with its value generally
                // changes the result.
                hashCode = hashCode ^ (kvp.Key.GetHashCode()) ^ (kvp.Value.GetHashCode() * 29);
            }
            if (!keepUnmappedParameters)
            {
                hashCode = ~hashCode;
            }

            return new ElementBuilder<T>(getSerializer(hashCode, t, null, map.Map, keepUnmappedParameters, null));
        }

        /// <summary>
        /// <para>Retrieves a Serializer specialized for the given type. The type must only contain the parameters listed 
        /// in parametersToSerialize and have the types of those parameters be Primitives or other Meldanix.Types. Any parameters not
        /// listed will be ignored for serialization.</para>
        /// </summary>
        /// <typeparam name="T">The type of the object that is to be Serialized.</typeparam>
        /// <param name="parametersToSerialize">The parameter names to use for Serialization</param>
        /// <returns>A serializer for the given type.</returns>
        public static ElementBuilder<T> GetElementBuilder<T>(params string[] parametersToSerialize)
        {
            Type t = typeof(T);
            int hashCode = 0;

            //Funky hash code calculation for quick lookup based on parameters passed in.
            int i = 0;
            // Sorting makes the key independent of the order the names are given in. It reorders
            // the caller's array in place.
            Array.Sort(parametersToSerialize);
            foreach (string str in parametersToSerialize)
            {
                hashCode = hashCode ^ str.GetHashCode() * pow29(i++);
            }

            return new ElementBuilder<T>(getSerializer(hashCode, t, parametersToSerialize, null, false, null));
        }

        /// <summary>
        /// Gets the Serializer for a specific hash code or based on the type and the parameters.
        /// </summary>
        /// <param name="hashCode">Hashcode to use for lookup.</param>
        /// <param name="type">Type to declare the serializer for and for lookup.</param>
        /// <param name="parameters">String parameters to mark for serialization.</param>
        /// <param name="map">Map of Serialized Element Parameters to Type parameters.</param>
        /// <param name="keepUnmappedParameters">Bool for whether the map is positive or negative mapping.</param>
        /// <param name="excludedMembers">List of parameters to exclude from the serialized result.</param>
        /// <returns></returns>
        private static IElementBuilder getSerializer(int hashCode, Type type, string[] parameters, Dictionary<string, string> map, bool keepUnmappedParameters, HashSet<string> excludedMembers)
        {
            Dictionary<Type, IElementBuilder> typeToSerializer = null;
            // Check, lock, then check again, so only one thread creates the inner dictionary for a
            // hash code.
            bool found;
            lock (_paramsToTypeToSerializer)
            {
                found = _paramsToTypeToSerializer.TryGetValue(hashCode, out typeToSerializer);
            }
            if (!found)
            {
                lock (_paramsToTypeToSerializer)
                {
                    if (!_paramsToTypeToSerializer.TryGetValue(hashCode, out typeToSerializer))
                    {
                        typeToSerializer = new Dictionary<Type, IElementBuilder>();
                        _paramsToTypeToSerializer[hashCode] = typeToSerializer;
                    }
                }
            }

            IElementBuilder curBuilder = null;
            bool hasBuilder;
            lock (typeToSerializer)
            {
                hasBuilder = typeToSerializer.TryGetValue(type, out curBuilder);
            }
            if (!hasBuilder)
            {
                // Locking the inner dictionary rather than the outer one lets builders for other
                // hash codes be created at the same time.
                lock (typeToSerializer)
                {
                    if (!typeToSerializer.TryGetValue(type, out curBuilder))
                    {
                        // GetInterface with a simple name matches on the interface name alone.
                        bool isSerializable = type.GetInterface("IElementSerializable") != null;
                        bool isDeserializable = type.GetInterface("IElementDeserializable") != null;

                        // A type that implements either interface always gets a
                        // SerializableBuilder, and the parameters, map and exclusions are ignored.
                        if (isSerializable || isDeserializable)
                        {
                            ElementSerialization direction = ElementSerialization.Both;
                            if (!isSerializable)
                            {
                                direction = ElementSerialization.DeserializeOnly;
                            }
                            else if (!isDeserializable)
                            {
                                direction = ElementSerialization.SerializeOnly;
                            }

                            curBuilder = new SerializableBuilder(direction);
                        }
                        else
                        {
                            // For any other type, a builder type is generated from the options and
                            // created through its parameterless constructor.
                            curBuilder = Activator.CreateInstance(SerializerTypeBuilder.CreateSerializerType(type, hashCode, parameters, map, keepUnmappedParameters, excludedMembers)) as IElementBuilder;
                        }

                        // Stored once per hash code and type. Later calls reuse this instance
                        // inside a new ElementBuilder<T>.
                        typeToSerializer.Add(type, curBuilder);
                    }
                }
            }

            return curBuilder;
        }
    }
}
