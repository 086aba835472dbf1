/*
 * Generates, at run time, a class that implements IElementBuilder and copies values between an
 * instance of a given type and the Properties dictionary of an Element. CreateSerializerType is
 * the only non-private method. It picks which properties take part and under which keys. It then
 * calls the private emitters to add an ElementSerialization getter, a CreateElement method and two
 * CreateFromElement overloads, and bakes the type. The cached reflection handles, the shared
 * method attributes and the module created in the static constructor serve every generated type.
 * When writing, value-type members are boxed, enums become Int64, DateTime becomes an Int64 epoch
 * value via Utility, and IList<T> members become whatever ElementBuilder<T>.CreateElementList
 * returns; when reading, values are converted back through System.Convert.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Meldanix.Public;

namespace Meldanix.Types.Emit
{
    /// <summary>
    /// Generates serialization and deserialization code for a class at runtime.
    /// </summary>
    internal static class SerializerTypeBuilder
    {
        /// <summary>
        /// Cached Type handles used both to look up members and to declare locals, parameters and
        /// return types in the emitted IL.
        /// </summary>
        private static readonly Type TYPE_STRING = typeof(string);
        private static readonly Type TYPE_STRING_ARRAY = typeof(string[]);
        private static readonly Type TYPE_INT32 = typeof(int);
        private static readonly Type TYPE_INT64 = typeof(Int64);
        private static readonly Type TYPE_DATETIME = typeof(DateTime);
        private static readonly Type TYPE_BOOL = typeof(bool);
        private static readonly Type TYPE_OBJECT = typeof(object);
        private static readonly Type TYPE_ELEMENT = typeof(Element);
        private static readonly Type TYPE_DICTIONARY = typeof(IDictionary);
        private static readonly Type TYPE_IELEMENTBUILDER = typeof(IElementBuilder);
        private static readonly Type TYPE_CONVERT = typeof(System.Convert);
        private static readonly Type TYPE_ELEMENTSERIALIZATION = typeof(ElementSerialization);
        private static readonly Type TYPE_GENERIC_ILIST = typeof(IList<>);
        private static readonly Type TYPE_ELEMENTBUILDERFACTORY = typeof(ElementBuilderFactory);
        private static readonly Type TYPE_ELEMENTBUILDER = typeof(ElementBuilder<>);
        private static readonly Type TYPE_VOID = typeof(void);
        private static readonly Type TYPE_UTILITY = typeof(Utility);


        /// <summary>
        /// Setter of the non-generic IDictionary indexer; the emitted serializer calls it with the
        /// Properties dictionary, the key and the value already on the stack in that order.
        /// </summary>
        private static MethodInfo IDICTIONARY_SET_ITEM = TYPE_DICTIONARY.GetProperty("Item").GetSetMethod();

        /// <summary>
        /// Getter of the same indexer, which the deserializer calls twice per member: once for the
        /// null test and once for the value it converts.
        /// </summary>
        private static MethodInfo IDICTIONARY_GET_ITEM = TYPE_DICTIONARY.GetProperty("Item").GetGetMethod();

        /// <summary>
        /// Element.Properties getter; the emitted code treats its result as an IDictionary.
        /// </summary>
        private static MethodInfo ELEMENT_GET_PROPERTIES = TYPE_ELEMENT.GetProperty("Properties").GetGetMethod();

        /// <summary>
        /// Element.Name setter, called once at the start of each generated CreateElement.
        /// </summary>
        private static MethodInfo ELEMENT_SET_NAME = TYPE_ELEMENT.GetProperty("Name").GetSetMethod();

        //these have to be different
        private static MethodInfo CONVERT_STRING = TYPE_CONVERT.GetMethod("ToString", BindingFlags.Static | BindingFlags.Public,
            null, new Type[] { TYPE_OBJECT }, null);
        /// <summary>
        /// Like CONVERT_STRING, each of these selects the overload that takes object, because the
        /// emitted code has an object on the stack when it calls them: either a dictionary value or
        /// a boxed value.
        /// </summary>
        private static MethodInfo CONVERT_INT32 = TYPE_CONVERT.GetMethod("ToInt32", BindingFlags.Static | BindingFlags.Public,
            null, new Type[] { TYPE_OBJECT }, null);
        private static MethodInfo CONVERT_INT64 = TYPE_CONVERT.GetMethod("ToInt64", BindingFlags.Static | BindingFlags.Public,
            null, new Type[] { TYPE_OBJECT }, null);
        private static MethodInfo CONVERT_BOOL = TYPE_CONVERT.GetMethod("ToBoolean", BindingFlags.Static | BindingFlags.Public,
            null, new Type[] { TYPE_OBJECT }, null);

        /// <summary>
        /// Converters between DateTime and an Int64 epoch value; serialization stores a DateTime
        /// property as that Int64 and deserialization turns it back.
        /// </summary>
        private static MethodInfo DATETIME_TO_EPOCH = TYPE_UTILITY.GetMethod("DateTimeToEpoch", BindingFlags.Static | BindingFlags.Public,
            null, new Type[] { TYPE_DATETIME }, null);
        private static MethodInfo EPOCH_TO_DATETIME = TYPE_UTILITY.GetMethod("EpochToDateTime", BindingFlags.Static | BindingFlags.Public,
            null, new Type[] { TYPE_INT64 }, null);

        /// <summary>
        /// Parameterless NotImplementedException constructor, used by the stub methods generated
        /// for a direction that the class attribute turns off.
        /// </summary>
        private static ConstructorInfo NOTIMPLEMENTED_CTOR = typeof(NotImplementedException).GetConstructor(new Type[]{});

        /// <summary>
        /// Open generic method definition; emitNestProperty closes it over a list's element type
        /// with MakeGenericMethod before emitting the call.
        /// </summary>
        private static MethodInfo ELEMENTBUILDERFACTORY_GETELEMENTBUILDER = TYPE_ELEMENTBUILDERFACTORY.GetMethod("GetElementBuilder",
            new Type[] { TYPE_STRING_ARRAY });


        /// <summary>
        /// Attributes shared by the generated interface methods. FamANDAssem (2) ORed with Family
        /// (4) gives 6, which is the value of Public, and VtableLayoutMask has the same value as
        /// NewSlot. The result is public, virtual, final, new-slot and hide-by-sig.
        /// </summary>
        private static readonly MethodAttributes methodAttributes =
            MethodAttributes.FamANDAssem | 
            MethodAttributes.Family | 
            MethodAttributes.Final | 
            MethodAttributes.Virtual | 
            MethodAttributes.HideBySig | 
            MethodAttributes.VtableLayoutMask;

        /// <summary>
        /// A single dynamic assembly and module hold every generated serializer type for the life
        /// of the AppDomain, so type names must be unique across all calls.
        /// </summary>
        private static AssemblyBuilder _assemblyBuilder;
        private static ModuleBuilder _moduleBuilder;

        private static Dictionary<Type, Type> _typeToBuilderType;

        /// <summary>
        /// Runs once before the class is first used, so every generated type goes into the same
        /// module.
        /// </summary>
        static SerializerTypeBuilder()
        {

            AssemblyName assemblyName = new AssemblyName();
            assemblyName.Name = "ElementSerializer";

            // RunAndSave lets the assembly run and also be saved; the true passed to
            // DefineDynamicModule asks for symbol information.
            _assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.RunAndSave);
            _moduleBuilder = _assemblyBuilder.DefineDynamicModule("ElementSerializer.dll", true);

            _typeToBuilderType = new Dictionary<Type, Type>();
        }

        /// <summary>
        /// Builds and returns the serializer type for type. hashCode only serves to make the
        /// generated name distinct. When the class carries the attribute, parameterMap, or
        /// parameters if there is no map, selects and renames members, and keepUnmappedParameters
        /// keeps unmatched properties when a map is used. excludedMembers then removes keys.
        /// Matched entries are removed from the caller's parameterMap, and any entries left over,
        /// or unknown parameters, raise an ApplicationException.
        /// </summary>
        internal static Type CreateSerializerType(
            Type type,
            int hashCode,
            string[] parameters,
            Dictionary<string, string> parameterMap,
            bool keepUnmappedParameters,
            HashSet<string> excludedMembers)
        {
            //generate a type name
            string typeName = type.FullName.Replace('.', '_') + "ElementSerializer" + hashCode.ToString();

            TypeBuilder tb = null;

            // DefineType fails if the module already holds a type with this name, for example when
            // the same type and hash code come in twice: My.Order with 42 gives
            // My_OrderElementSerializer42 both times. The failure is wrapped in an
            // InvalidOperationException that names the type.
            try
            {
                //create the type builder
                tb = _moduleBuilder.DefineType(typeName,
                                                TypeAttributes.Public |
                                                TypeAttributes.BeforeFieldInit,
                                                TYPE_OBJECT,
                                                new Type[]{TYPE_IELEMENTBUILDER}
                                                );
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Could not create type: " + typeName, e);
            }

            ConstructorInfo classCtorInfo = TYPE_OBJECT.GetConstructor(new Type[] { });


            //add default
            ILGenerator ctorIL = tb.DefineConstructor(
                MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig,
                CallingConventions.Standard,
                new Type[] { }
                ).GetILGenerator();

            // The constructor body only loads this and chains to object's constructor, since the
            // generated type has no fields.
            ctorIL.Emit(OpCodes.Ldarg_0);
            ctorIL.Emit(OpCodes.Call, classCtorInfo);
            ctorIL.Emit(OpCodes.Ret);

            // Without an ElementClassAttribute the type serializes in both directions, and every
            // candidate property is taken under its own name.
            ElementSerialization serialization = ElementSerialization.Both;
            bool overrideClassAttributeMembers = false;
            object[] classAttributes = type.GetCustomAttributes(typeof(ElementClassAttribute), true) as ElementClassAttribute[];
            // Only the first attribute found is read. Finding it also switches on opt-in
            // selection: only properties that carry exactly one ElementFieldAttribute are
            // considered, and the parameter list or map is applied to them.
            if (classAttributes.Length > 0)
            {
                serialization = ((ElementClassAttribute) classAttributes[0]).ElementSerialization;
                overrideClassAttributeMembers = true;
            }

            // Both public and non-public instance properties are candidates; the emitters later
            // use non-public accessors as well.
            PropertyInfo[] properties = type.GetProperties((BindingFlags.Instance |
                                                            BindingFlags.Public |
                                                            BindingFlags.NonPublic));

            // members maps each serialized key to its property. Dictionary.Add throws
            // ArgumentException if two properties end up with the same key, for example two fields
            // that share a SerializedName. mapfoundInMembers records, ignoring case, which
            // parameter or map keys matched a property, for the checks after the loop.
            Dictionary<string, PropertyInfo> members = new Dictionary<string, PropertyInfo>();
            HashSet<string> mapfoundInMembers = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

            foreach (PropertyInfo property in properties)
            {
                if (overrideClassAttributeMembers)
                {
                    object[] fieldAttributes = property.GetCustomAttributes(typeof(ElementFieldAttribute), true) as ElementFieldAttribute[];
                    // In this mode, properties with no ElementFieldAttribute, or with more than
                    // one, are skipped.
                    if (fieldAttributes != null && fieldAttributes.Length == 1)
                    {
                        string propertyName = null;
                        // A null or empty SerializedName falls back to the property name.
                        if ((((ElementFieldAttribute)fieldAttributes[0]).SerializedName != null) &&
                                ((ElementFieldAttribute)fieldAttributes[0]).SerializedName.Length > 0)
                        {
                            propertyName = ((ElementFieldAttribute)fieldAttributes[0]).SerializedName;
                        }
                        else
                        {
                            propertyName = property.Name;
                        }

                        // Map keys are compared with the serialized name ignoring case. A match
                        // stores the property under the map's value, so the map renames: the entry
                        // "total" -> "sum" and a property serialized as "Total" give the key
                        // "sum".
                        if (parameterMap != null)
                        {
                            bool foundName = false;
                            foreach (KeyValuePair<string, string> entry in parameterMap)
                            {
                                if (string.Compare(entry.Key, propertyName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mapfoundInMembers.Add(entry.Key);

                                    members.Add(entry.Value, property);
                                    foundName = true;
                                    break;
                                }
                            }

                            // `&` on two bools gives the same result as `&&`; an unmatched
                            // property is dropped unless keepUnmappedParameters is set.
                            if (!foundName & keepUnmappedParameters)
                            {
                                members.Add(propertyName, property);
                            }
                        }
                        else if(parameters != null && parameters.Length > 0)
                        {
                            // With a parameter list, only properties whose serialized name appears
                            // in it (ignoring case) are kept, under that serialized name.
                            foreach (string paraName in parameters)
                            {
                                if (string.Compare(paraName, propertyName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                                {
                                    mapfoundInMembers.Add(paraName);

                                    members.Add(propertyName, property);
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // With neither a list nor a map, every attributed property is kept.
                            members.Add(propertyName, property);
                        }
                    }
                }
                else
                {
                    // Without the class attribute the property name is the key, and the list, map
                    // and field attributes are not consulted. Any parameters or map entries passed
                    // in this case therefore fail the checks below.
                    members.Add(property.Name, property);
                }
            }

            //remove any members that are excluded.
            if (excludedMembers != null)
            {
                // Exclusions are matched against the final keys, after renaming, using the
                // dictionary's default case-sensitive comparison; names that are not present are
                // ignored.
                foreach (var excludedMember in excludedMembers)
                {
                    members.Remove(excludedMember);
                }
            }

            if (parameterMap != null)
            {
                //if it found it but hasn't used it that is an error--someone tried
                //to use a parameter that doesn't exist
                foreach (var member in mapfoundInMembers)
                {
                    // This changes the caller's dictionary: every matched key is removed from it.
                    parameterMap.Remove(member);
                }

                // Any key left over named no attributed property; the first one is reported.
                if (parameterMap.Count > 0)
                {
                    foreach (var entry in parameterMap.Keys)
                    {
                        throw new ApplicationException("Unused parameter in EmitMap: " + entry);
                    }
                }

            }
            else if (parameters != null && parameters.Length > 0)
            {
                //if it found it but hasn't used it that is an error--someone tried
                //to use a parameter that doesn't exist
                foreach (string param in parameters)
                {
                    // A parameter that matched no property fails here. So does a repeated
                    // parameter, because the first occurrence already removed its single recorded
                    // match.
                    if (!mapfoundInMembers.Remove(param))
                    {
                        throw new ApplicationException("Unknown parameter specified: " + param);
                    }
                }
            }


            #region Add bits to the generated Type.
            // For each of the three modes the switch gives the type CreateElement(Element,
            // object), CreateFromElement(Element, object) and CreateFromElement(Element). The
            // direction that is turned off gets stubs that throw NotImplementedException. The two
            // CreateFromElement methods are overloads with different signatures.
            createElementSerialization(tb, serialization);
            switch (serialization)
            {
                case ElementSerialization.SerializeOnly:
                    createSerializeMethod(tb, members, type);
                    createEmptyDeserializeMethod(tb, type);
                    createEmptyDeserializeMethodCreation(tb, type);
                    break;
                case ElementSerialization.DeserializeOnly:
                    createEmptySerializeMethod(tb, type);
                    createDeserializeMethod(tb, members, type);
                    createDeserializeMethodCreation(tb, members, type);
                    break;
                case ElementSerialization.Both:
                    createSerializeMethod(tb, members, type);
                    createDeserializeMethod(tb, members, type);
                    createDeserializeMethodCreation(tb, members, type);
                    break;
            }
            #endregion

            //return the completed type
            return tb.CreateType();
        }

        /// <summary>
        /// Stub for the object-returning overload; the local it declares is never used.
        /// </summary>
        private static void createEmptyDeserializeMethodCreation(TypeBuilder typeBuilder, Type serialableType)
        {
            ILGenerator methodIL = typeBuilder.DefineMethod(
                "CreateFromElement",
                methodAttributes,
                TYPE_OBJECT,
                new Type[] { TYPE_ELEMENT }
            ).GetILGenerator();

            LocalBuilder typeLocal = methodIL.DeclareLocal(serialableType);
            methodIL.Emit(OpCodes.Nop);
            methodIL.Emit(OpCodes.Newobj, NOTIMPLEMENTED_CTOR);
            methodIL.Emit(OpCodes.Throw);
        }

        /// <summary>
        /// Emits object CreateFromElement(Element): it constructs a new instance through the
        /// parameterless constructor, fills it from the element and returns it.
        /// </summary>
        private static void createDeserializeMethodCreation(TypeBuilder typeBuilder, Dictionary<string, PropertyInfo> members, Type serialableType)
        {
            ILGenerator methodIL = typeBuilder.DefineMethod(
                "CreateFromElement",
                methodAttributes,
                TYPE_OBJECT,
                new Type[] { TYPE_ELEMENT }
            ).GetILGenerator();

            // typeLocal must be the first local declared, because the code below and
            // writeDeserializeCode address it as local 0 through Stloc_0 and Ldloc_0.
            LocalBuilder typeLocal = methodIL.DeclareLocal(serialableType);


            // GetConstructor with an empty type list finds only a public parameterless
            // constructor.
            ConstructorInfo defaultCtor = serialableType.GetConstructor(new Type[] { });
            methodIL.Emit(OpCodes.Newobj, defaultCtor);
            methodIL.Emit(OpCodes.Stloc_0);


            //translate the fields into Serialized Mmebers
            writeDeserializeCode(methodIL, members, typeLocal);

            // The filled instance is returned as object; a reference type needs no boxing here.
            methodIL.Emit(OpCodes.Ldloc_0);
            methodIL.Emit(OpCodes.Ret);

        }

        /// <summary>
        /// For each member, in dictionary order, emits code that reads element.Properties[key] and,
        /// if the value is not null, converts it and passes it to the property's setter on local 0.
        /// The LocalBuilder argument is not read; the target is always local 0, so callers must
        /// declare it first. A null value leaves the property unchanged.
        /// </summary>
        private static void writeDeserializeCode(ILGenerator il, Dictionary<string, PropertyInfo> members, LocalBuilder type)
        {
            foreach (var entry in members)
            {
                //load parameter 1 onto the stack
                il.Emit(OpCodes.Ldarg_1);

                //call element.Properties
                il.EmitCall(OpCodes.Callvirt, ELEMENT_GET_PROPERTIES, null);

                il.Emit(OpCodes.Ldstr, entry.Key);

                //call object this[string]
                il.EmitCall(OpCodes.Callvirt, IDICTIONARY_GET_ITEM, new Type[] { TYPE_OBJECT });

                //look to see if object is null
                Label isNull = il.DefineLabel();

                // Brfalse consumes the first lookup result and jumps past the assignment when it
                // is null. The short form needs a skipped block under 128 bytes. Here ldloc.0 and
                // ldarg.1 take 1 byte each, and callvirt, ldstr, callvirt, one or two conversion
                // calls and the setter call take 5 bytes each, for at most 32 bytes.
                il.Emit(OpCodes.Brfalse_S, isNull);

                // Stack order for the setter call: the target instance first, then the converted
                // value.
                il.Emit(OpCodes.Ldloc_0);
                il.Emit(OpCodes.Ldarg_1);

                //call element.Properties again
                il.EmitCall(OpCodes.Callvirt, ELEMENT_GET_PROPERTIES, null);
                il.Emit(OpCodes.Ldstr, entry.Key);

                //call object this[string] again
                il.EmitCall(OpCodes.Callvirt, IDICTIONARY_GET_ITEM, new Type[] { TYPE_OBJECT });

                //convert
                writeConvertForType(il, entry.Value.PropertyType);


                // Private setters are accepted. A property without a setter fails while the type
                // is being built, not when the generated code runs.
                MethodInfo setMethod = entry.Value.GetSetMethod(true);
                if (setMethod == null)
                {
                    throw new ArgumentNullException("Property has no set method: " + entry.Value.Name);
                }
                il.EmitCall(OpCodes.Callvirt, setMethod, new Type[] { entry.Value.PropertyType });

                // Each member defines and marks its own label, so every null check skips only its
                // own assignment.
                il.MarkLabel(isNull);
            }
        }


        /// <summary>
        /// Adds a read-only ElementSerialization property whose getter returns the mode chosen in
        /// CreateSerializerType as a constant baked into the IL.
        /// </summary>
        private static void createElementSerialization(TypeBuilder typeBuilder, ElementSerialization serialization)
        {
            PropertyBuilder serializationProperty = typeBuilder.DefineProperty(
                "ElementSerialization",
                PropertyAttributes.None,
                TYPE_ELEMENTSERIALIZATION,
                new Type[] { }
            );

            //create getters
            MethodBuilder serializationMethod = typeBuilder.DefineMethod("get_ElementSerialization",
                methodAttributes,
                TYPE_ELEMENTSERIALIZATION,
                new Type[] { });

            ILGenerator getterGen = serializationMethod.GetILGenerator();

            //Create a return surface

            LocalBuilder returnFlow = getterGen.DeclareLocal(TYPE_ELEMENTSERIALIZATION);

            //Store value of serialization mode to the return value
            getterGen.Emit(OpCodes.Ldc_I4, (int)serialization);
            // The mode is loaded as its integer value (Ldc_I4), then stored and reloaded through a
            // local before the return.
            getterGen.Emit(OpCodes.Stloc, returnFlow);

            //Load the return value onto the stack (not optimized)
            getterGen.Emit(OpCodes.Ldloc, returnFlow);

            //Return!
            getterGen.Emit(OpCodes.Ret);

            // Attaching the getter to the PropertyBuilder makes it the property's accessor rather
            // than only a method.
            serializationProperty.SetGetMethod(serializationMethod);

        }

        /// <summary>
        /// Creates an empty serialization method that throws a NotImplementedException;
        /// </summary>
        /// <param name="typeBuilder"></param>
        /// <param name="serialableType"></param>
        private static void createEmptySerializeMethod(TypeBuilder typeBuilder, Type serialableType)
        {
            // Stub that fills the CreateElement slot when the class is deserialize-only; the
            // locals it declares are unused.
            ILGenerator methodIL = typeBuilder.DefineMethod(
                "CreateElement",
                methodAttributes,
                TYPE_VOID,
                new Type[] { TYPE_ELEMENT, TYPE_OBJECT }
            ).GetILGenerator();

            LocalBuilder setInFlow = methodIL.DeclareLocal(serialableType);
            LocalBuilder properties = methodIL.DeclareLocal(TYPE_ELEMENT);

            methodIL.Emit(OpCodes.Nop);

            methodIL.Emit(OpCodes.Newobj, NOTIMPLEMENTED_CTOR);
            methodIL.Emit(OpCodes.Throw);
        }

        /// <summary>
        /// Creates an empty deserialization method that throws a NotImplementedException;
        /// </summary>
        /// <param name="typeBuilder"></param>
        /// <param name="serialableType"></param>
        private static void createEmptyDeserializeMethod(TypeBuilder typeBuilder, Type serialableType)
        {
            // Stub for the void CreateFromElement(Element, object) overload in serialize-only
            // mode.
            ILGenerator methodIL = typeBuilder.DefineMethod(
                "CreateFromElement",
                methodAttributes,
                TYPE_VOID,
                new Type[] { TYPE_ELEMENT, TYPE_OBJECT }
            ).GetILGenerator();

            LocalBuilder returnFlow = methodIL.DeclareLocal(serialableType);
            methodIL.Emit(OpCodes.Nop);

            methodIL.Emit(OpCodes.Newobj, NOTIMPLEMENTED_CTOR);
            methodIL.Emit(OpCodes.Throw);
        }

        //void CreateElement(Element element, object serializableType);
        private static void createSerializeMethod(TypeBuilder typeBuilder, Dictionary<string, PropertyInfo> members, Type serialableType)
        {
            // Emits void CreateElement(Element element, object source): it names the element after
            // the type, then writes one dictionary entry per member.
            ILGenerator methodIL = typeBuilder.DefineMethod(
                "CreateElement",
                methodAttributes,
                TYPE_VOID,
                new Type[] { TYPE_ELEMENT, TYPE_OBJECT }
            ).GetILGenerator();

            LocalBuilder properties = methodIL.DeclareLocal(TYPE_ELEMENT);
            LocalBuilder setInFlow = methodIL.DeclareLocal(serialableType);

            //Load Parameters, store into locals serializableType setInFlow
            methodIL.Emit(OpCodes.Ldarg_1);
            // The element is kept in a local so it can be reloaded for each member.
            methodIL.Emit(OpCodes.Stloc, properties);

            methodIL.Emit(OpCodes.Ldarg_2);
            // Isinst yields null for a source of another type, and the first getter call on that
            // null then throws a NullReferenceException.
            methodIL.Emit(OpCodes.Isinst, serialableType);
            methodIL.Emit(OpCodes.Stloc, setInFlow);

            methodIL.Emit(OpCodes.Ldloc, properties);
            // Type.Name is the short name, without the namespace.
            methodIL.Emit(OpCodes.Ldstr, serialableType.Name);
            methodIL.EmitCall(OpCodes.Callvirt, ELEMENT_SET_NAME, new Type[] { TYPE_STRING });

            foreach (var entry in members)
            {
                // Before the value is pushed, the stack holds the Properties dictionary and then
                // the key; the value goes on top for set_Item.
                methodIL.Emit(OpCodes.Ldloc, properties);
                methodIL.EmitCall(OpCodes.Callvirt, ELEMENT_GET_PROPERTIES, null);
                methodIL.Emit(OpCodes.Ldstr, entry.Key);

                bool foundGeneric = false;
                // A property whose type implements IList<T> is written as a nested list, using the
                // T of the first such interface found. Arrays implement IList<T>, so an int[] or
                // string[] property also takes this path, with T being int or string.
                foreach (var x in entry.Value.PropertyType.GetInterfaces())
                {
                    if (x.IsGenericType && x.GetGenericTypeDefinition() == TYPE_GENERIC_ILIST)
                    {
                        emitNestProperty(methodIL, entry.Value, setInFlow, x.GetGenericArguments()[0]);
                        foundGeneric = true;
                        break;
                    }
                }

                if (!foundGeneric)
                {
                    emitProperty(methodIL, entry.Value, setInFlow);
                }
                
                // Pops the dictionary, the key and the value; through the IDictionary indexer, an
                // existing key is overwritten rather than rejected.
                methodIL.EmitCall(OpCodes.Callvirt, IDICTIONARY_SET_ITEM, new Type[] { TYPE_OBJECT, TYPE_OBJECT });
            }

            methodIL.Emit(OpCodes.Ret);            
        }
     
        
        /// <summary>
        /// Pushes the property value as an object. It calls the getter on the instance local, then
        /// boxes any type whose IsClass is false; strings and other classes are pushed unchanged.
        /// </summary>
        private static void emitProperty(ILGenerator il, PropertyInfo propInfo, LocalBuilder type)
        {

            il.Emit(OpCodes.Ldloc, type);
            MethodInfo getMethod = propInfo.GetGetMethod(true);
            // A property with no getter, even a private one, fails while the type is being built.
            if (getMethod == null)
            {
                throw new ArgumentNullException("Property has no get method: " + propInfo.Name);
            }
            il.EmitCall(OpCodes.Callvirt, getMethod, null);

            if (isValueType(propInfo.PropertyType))
            {
                //we don't box strings, I don't think we need to handle them--this should be the only time we'll
                //be boxing things.
                //well, box the enums
                if (propInfo.PropertyType.IsEnum)
                {
                    // Boxing to the enum type lets Convert.ToInt64(object) read the value, and the
                    // Int64 result is boxed again, so an enum member with underlying value 3 is
                    // stored as a boxed 3L.
                    il.Emit(OpCodes.Box, propInfo.PropertyType);
                    il.EmitCall(OpCodes.Call, CONVERT_INT64, new Type[] { TYPE_OBJECT });
                    il.Emit(OpCodes.Box, TYPE_INT64);

                }
                else if (propInfo.PropertyType == TYPE_DATETIME)
                {
                    //call DateTimeToEpoch
                    il.EmitCall(OpCodes.Call, DATETIME_TO_EPOCH, new Type[] { TYPE_DATETIME });
                    // The DateTime value is stored as the boxed Int64 returned by
                    // Utility.DateTimeToEpoch.
                    il.Emit(OpCodes.Box, TYPE_INT64);

                }
                else
                {
                    //box it
                    il.Emit(OpCodes.Box, propInfo.PropertyType);
                }
            }


        }

        /// <summary>
        /// Pushes a list property's value as an element list. It gets an ElementBuilder for the
        /// element type, passing an empty string array, and calls CreateElementList on that builder
        /// with the property's value. Whatever CreateElementList returns becomes the dictionary
        /// value.
        /// </summary>
        private static void emitNestProperty(ILGenerator il, PropertyInfo propInfo, LocalBuilder type, Type genericListType)
        {
            // The empty string array is the only argument that GetElementBuilder receives.
            il.Emit(OpCodes.Ldc_I4_0);
            il.Emit(OpCodes.Newarr, TYPE_STRING);
            il.EmitCall(OpCodes.Call, ELEMENTBUILDERFACTORY_GETELEMENTBUILDER.MakeGenericMethod(genericListType), null);
            il.Emit(OpCodes.Ldloc, type);
            il.EmitCall(OpCodes.Callvirt, propInfo.GetGetMethod(true), null);
            // CreateElementList is looked up on ElementBuilder<T> closed over the same T, taking
            // IList<T>, so a List<Order> property is passed in as IList<Order>.
            MethodInfo createMethod = TYPE_ELEMENTBUILDER.MakeGenericType(genericListType).GetMethod("CreateElementList",
                 new Type[] { TYPE_GENERIC_ILIST.MakeGenericType(genericListType) });
            il.EmitCall(OpCodes.Callvirt, createMethod, null); 
        }


        /// <summary>
        /// Emits void CreateFromElement(Element, object target), which fills an existing instance
        /// in place instead of creating one.
        /// </summary>
        private static void createDeserializeMethod(TypeBuilder typeBuilder, Dictionary<string, PropertyInfo> members, Type serialableType)
        {
            ILGenerator methodIL = typeBuilder.DefineMethod(
                "CreateFromElement",
                methodAttributes,
                TYPE_VOID,
                new Type[] { TYPE_ELEMENT, TYPE_OBJECT }
            ).GetILGenerator();

            LocalBuilder typeLocal = methodIL.DeclareLocal(serialableType);

            //Deal with updating an existing object
            //Load the object passed in parameter 2 and store the result
            //of the cast to serialableType in the local variable.
            methodIL.Emit(OpCodes.Ldarg_2);
            // A target of another type becomes null here, and the setter call for the first member
            // that has a value then throws.
            methodIL.Emit(OpCodes.Isinst, serialableType);
            methodIL.Emit(OpCodes.Stloc, typeLocal);

            //translate the fields into Serialized Mmebers
            writeDeserializeCode(methodIL, members, typeLocal);

            methodIL.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// IsClass is false for structs, enums and primitive types, so these take the boxing path
        /// in emitProperty.
        /// </summary>
        private static bool isValueType(Type testType)
        {
            return !testType.IsClass;
        }

        /// <summary>
        /// Emits the conversion from the object on the stack to testType. DateTime needs two calls:
        /// Convert.ToInt64 reads the stored epoch value, then Utility.EpochToDateTime rebuilds the
        /// DateTime.
        /// </summary>
        private static void writeConvertForType(ILGenerator il, Type testType)
        {
            TypeCode tc = Type.GetTypeCode(testType);
            if(tc == TypeCode.DateTime)
            {
                //call Convert.ToInt64 with the value on the stack
                il.EmitCall(OpCodes.Call, CONVERT_INT64, new Type[] { TYPE_OBJECT });
                //epoch convert, call EpochToDateTime
                il.EmitCall(OpCodes.Call, EPOCH_TO_DATETIME, new Type[] { TYPE_INT64 }); 
           
            }
            else
            {
                il.EmitCall(OpCodes.Call, getConvert(testType, tc), new Type[] { TYPE_OBJECT });
            }
        }

        private static MethodInfo getConvert (Type testType, TypeCode tc)
        {
            // Enums are tested before the type code because GetTypeCode reports an enum's
            // underlying type; every enum is read back with Convert.ToInt64.
            if (testType.IsEnum)
            {
                return CONVERT_INT64;
            }

            // Apart from enums, only String, Int32, Int64 and Boolean are supported. Any other
            // property type, such as double or a nested class, throws while the serializer type is
            // being built.
            switch (tc)
            {
                case TypeCode.String:
                    return CONVERT_STRING;
                case TypeCode.Int32:
                    return CONVERT_INT32;
                case TypeCode.Int64:
                    return CONVERT_INT64;
                case TypeCode.Boolean:
                    return CONVERT_BOOL;
                default:
                    throw new InvalidOperationException("Could not find Convert Method for Type " + testType);
            }



        }


    }
}
