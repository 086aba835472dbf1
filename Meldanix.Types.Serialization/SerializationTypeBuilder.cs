using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Meldanix;
using Meldanix.Public;


namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Emits one dynamic type per call into a single shared module; each type implements
    /// IElementBuilder and works in one direction, with the other direction's methods emitted to
    /// throw NotImplementedException.
    /// </summary>
    internal static class SerializationTypeBuilder
    {
        /// <summary>
        /// The builder assembly.
        /// </summary>
        private static AssemblyBuilder _assemblyBuilder;

        /// <summary>
        /// The builder module.
        /// </summary>
        private static ModuleBuilder _moduleBuilder;


        /// <summary>
        /// Counter for the number of serializer.
        /// </summary>
        private static long _count;

        /// <summary>
        /// Build the assembly and module.
        /// </summary>
        private static void CreateBuilders()
        {
            AssemblyName assemblyName;
            assemblyName = new AssemblyName();
            assemblyName.Name = "ElementSerializer" + _count;

            // The assembly is Run-only, so generated types live only in memory and cannot be saved
            // to disk.
            _assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            // Every serializer type is defined in this one module, so type names must be unique
            // within it.
            _moduleBuilder = _assemblyBuilder.DefineDynamicModule("ElementSerializer" + _count + ".dll");
        }

        /// <summary>
        /// <see cref="IElementBuilderFactory.GetElementSerializerType"/>.
        /// </summary>
        internal static Type CreateElementSerializerType(
            Type type,
            SerializerKey hashCode,
            SerializationOptions options)
        {
            // A serialize-only type gets a working CreateElement and throwing CreateFromElement
            // methods, so any other option value is rejected before anything is emitted.
            if (options.ElementSerialization != ElementSerialization.SerializeOnly)
                throw new ArgumentException("Can create SerializeOnly types with this method.");

            // We should only attempt to create a builder once through the construction
            // of the serializers.  Multiple DynamicAssemblies cannot be referenced in 
            // the serializer web.
            if (_count < 1)
            {
                // Builders are created only while _count is still zero; the increment right after
                // keeps every later type in this same module, so the assembly name always ends in
                // "0".
                CreateBuilders();
                _count++;
            }

            // Steps run in this order because each Create call adds members to this builder, and
            // CreateType below seals it; nothing can be added afterwards.
            TypeBuilder typeBuilder;
            typeBuilder = CreateTypeBuilder(type, hashCode);

            CreateElementSerialization(typeBuilder, options.ElementSerialization, hashCode);
            CreateSerializeMethod(typeBuilder, options.Parameters, type);
            CreateEmptyDeserializeMethod(typeBuilder, type);
            CreateEmptyDeserializeMethodCreation(typeBuilder, type);
            // Member attributes are added after the methods, but still before CreateType.
            CreateSerializationMemberAttributes(typeBuilder, options.Parameters);

            // Throws if the same name was already created in the module; callers are expected to
            // cache the result per key.
            return typeBuilder.CreateType();
        }

        /// <summary>
        /// <see cref="IElementBuilderFactory.GetElementDeserializerType"/>.
        /// </summary>
        internal static Type CreateElementDeserializerType(
            Type type,
            SerializerKey hashCode,
            SerializationOptions options)
        {
            // A deserialize-only type gets working CreateFromElement methods and a throwing
            // CreateElement.
            if (options.ElementSerialization != ElementSerialization.DeserializeOnly)
                throw new ArgumentException("Can create DeserializeOnly types with this method.");

            // We should only attempt to create a builder once through the construction
            // of the serializers.  Multiple DynamicAssemblies cannot be referenced in 
            // the serializer web.
            if (_count < 1)
            {
                // Same one-time setup as in the serialize path; both paths share the module.
                CreateBuilders();
                _count++;
            }

            TypeBuilder typeBuilder;
            typeBuilder = CreateTypeBuilder(type, hashCode);

            CreateElementSerialization(typeBuilder, options.ElementSerialization, hashCode);
            CreateEmptySerializeMethod(typeBuilder, type);
            CreateDeserializeMethod(typeBuilder, options.Parameters, type);
            // Throws InvalidOperationException when the type has no public parameterless
            // constructor, so such types can only be filled in place by the method added on the
            // line above.
            CreateDeserializeMethodCreation(typeBuilder, options.Parameters, type);
            CreateSerializationMemberAttributes(typeBuilder, options.Parameters);

            return typeBuilder.CreateType();
        }

        /// <summary>
        /// The attributes of the methods the builder creates.
        /// </summary>
        private static readonly MethodAttributes methodAttributes
            = MethodAttributes.Public
            | MethodAttributes.Final
            | MethodAttributes.Virtual
            | MethodAttributes.HideBySig
            | MethodAttributes.NewSlot;

        /// <summary>
        /// The cache of types to built IElementSerializer types.
        /// </summary>
        private static Dictionary<Type, Type> _typeToBuilderType = new Dictionary<Type, Type>();

        /// <summary>
        /// Create a type builder.
        /// </summary>
        /// <param name="type">The type of auto generated serializer.</param>
        /// <param name="key">The serialization key.</param>
        /// <returns>The type builder.</returns>
        private static TypeBuilder CreateTypeBuilder(Type type, SerializerKey key)
        {
            string name;
            // The name combines the type's full name with dots replaced by underscores and the
            // key's hash, e.g. "A_BElementSerializer42"; two keys with equal hashes for one type
            // give the same name.
            name = type.FullName.Replace('.', '_') + "ElementSerializer" + key.GetHashCode();

            TypeBuilder builder = null;
            try
            {
                // The generated class derives from object and implements IElementBuilder; a
                // duplicate or invalid name fails here and is rewrapped with that name.
                builder = _moduleBuilder.DefineType(name, TypeAttributes.Public | TypeAttributes.BeforeFieldInit, SerializationTypes.OBJECT, new[] { SerializationTypes.IELEMENTBUILDER });
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Could not create type: " + name, e);
            }

            ConstructorInfo objectConstructor;
            objectConstructor = SerializationTypes.OBJECT.GetConstructor(Type.EmptyTypes);

            ILGenerator il;
            // FamANDAssem together with Family makes the constructor protected-or-internal rather
            // than public.
            il = builder.DefineConstructor(
                    // The access of the new constructor.
                MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.HideBySig,
                    // The calling convention
                CallingConventions.Standard,
                    // The parameters of the constructor.
                new Type[0]
            ).GetILGenerator();

            // The constructor only chains to object's parameterless constructor.
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Call, objectConstructor);
            il.Emit(OpCodes.Ret);

            return builder;
        }

        /// <summary>
        /// Create the serialize method.
        /// </summary>
        /// <param name="typeBuilder">The type builder to add the serialize method to.</param>
        /// <param name="members">The description of the serialization parameters.</param>
        /// <param name="serialableType">The type of the element to serialize on or to.</param>
        private static void CreateSerializeMethod(TypeBuilder typeBuilder, IEnumerable<SerializationParameter> members, Type serialableType)
        {
            ILGenerator il;
            // Signature is CreateElement(Element target, object source, object state); arg 0 is
            // the instance.
            il = typeBuilder.DefineMethod("CreateElement", methodAttributes, SerializationTypes.VOID,
                new[] { SerializationTypes.ELEMENT, SerializationTypes.OBJECT, SerializationTypes.OBJECT }
            ).GetILGenerator();

            LocalBuilder element;
            element = il.DeclareLocal(SerializationTypes.ELEMENT);

            LocalBuilder type;
            type = il.DeclareLocal(serialableType);

            LocalBuilder unknownValue;
            unknownValue = il.DeclareLocal(SerializationTypes.OBJECT);

            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Stloc, element);

            il.Emit(OpCodes.Ldarg_2);
            // Isinst yields null when the source is not of the serializable type, so member code
            // then reads from a null local.
            il.Emit(OpCodes.Isinst, serialableType);
            il.Emit(OpCodes.Stloc, type);

            il.Emit(OpCodes.Ldarg_3);
            il.Emit(OpCodes.Stloc, unknownValue);

            il.Emit(OpCodes.Ldloc, element);
            // The element is named after the short type name, not the full name.
            il.Emit(OpCodes.Ldstr, serialableType.Name);
            il.EmitCall(OpCodes.Callvirt, SerializationTypes.ELEMENT_SET_NAME, new[] { SerializationTypes.STRING });

            foreach (SerializationParameter member in members)
            {
                // Each parameter emits its own IL into this method body, in the order given.
                member.BuildSerialization(serialableType, typeBuilder, il, element, type, unknownValue);
            }

            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Build the ElementSerialization property on the type.
        /// </summary>
        /// <param name="typeBuilder">The type builder to build the property on.</param>
        /// <param name="serialization">Which operation the type can execute.</param>
        /// <param name="hashCode">The hashcode for the ElementSerializer.</param>
        private static void CreateElementSerialization(TypeBuilder typeBuilder, ElementSerialization serialization, SerializerKey hashCode)
        {
            PropertyBuilder serializationProperty = typeBuilder.DefineProperty(
                "ElementSerialization",
                PropertyAttributes.None,
                SerializationTypes.ELEMENTSERIALIZATION,
                Type.EmptyTypes
            );

            MethodBuilder getSerializationMethod = typeBuilder.DefineMethod(
                "get_ElementSerialization",
                methodAttributes,
                SerializationTypes.ELEMENTSERIALIZATION,
                Type.EmptyTypes
                );

            ILGenerator getSerializationIL;
            getSerializationIL = getSerializationMethod.GetILGenerator();

            LocalBuilder getSerializationResult = getSerializationIL.DeclareLocal(SerializationTypes.ELEMENTSERIALIZATION);
            // The enum is baked in as an integer constant, so the getter returns a fixed
            // direction.
            getSerializationIL.Emit(OpCodes.Ldc_I4, (int)serialization);
            getSerializationIL.Emit(OpCodes.Stloc, getSerializationResult);

            getSerializationIL.Emit(OpCodes.Ldloc, getSerializationResult);
            getSerializationIL.Emit(OpCodes.Ret);

            serializationProperty.SetGetMethod(getSerializationMethod);

            PropertyBuilder getHashCodeProperty = typeBuilder.DefineProperty(
                "HashCode",
                PropertyAttributes.None,
                SerializationTypes.INT32,
                Type.EmptyTypes
            );

            getSerializationMethod = typeBuilder.DefineMethod(
                "get_HashCode",
                methodAttributes,
                SerializationTypes.INT32,
                Type.EmptyTypes
                );

            getSerializationIL = getSerializationMethod.GetILGenerator();

            LocalBuilder getHashCodeResult = getSerializationIL.DeclareLocal(SerializationTypes.INT32);
            // HashCode returns the key's hash captured at build time, not one computed when the
            // getter runs.
            getSerializationIL.Emit(OpCodes.Ldc_I4, hashCode.GetHashCode());
            getSerializationIL.Emit(OpCodes.Stloc, getHashCodeResult);

            getSerializationIL.Emit(OpCodes.Ldloc, getHashCodeResult);
            getSerializationIL.Emit(OpCodes.Ret);

            getHashCodeProperty.SetGetMethod(getSerializationMethod);
        }

        /// <summary>
        /// Create an empty serialize method.
        /// </summary>
        /// <param name="typeBuilder">The builder to add the serialize method to.</param>
        /// <param name="serialableType">Type of content of element to serialized to.</param>
        private static void CreateEmptySerializeMethod(TypeBuilder typeBuilder, Type serialableType)
        {
            ILGenerator il;
            il = typeBuilder.DefineMethod("CreateElement", methodAttributes, SerializationTypes.VOID,
                new[] { SerializationTypes.ELEMENT, SerializationTypes.OBJECT, SerializationTypes.OBJECT }
            ).GetILGenerator();

            LocalBuilder type;
            type = il.DeclareLocal(serialableType);

            LocalBuilder element;
            element = il.DeclareLocal(SerializationTypes.ELEMENT);

            // The locals are declared but unused; the body only throws NotImplementedException.
            il.Emit(OpCodes.Nop);
            il.Emit(OpCodes.Newobj, SerializationTypes.NOTIMPLEMENTED_CTOR);
            il.Emit(OpCodes.Throw);
        }

        /// <summary>
        /// Create an empty deserialization method.
        /// </summary>
        /// <param name="typeBuilder">The builder to add the deserialize method to.</param>
        /// <param name="serialableType">The type of the object the element can be deserialized from.</param>
        private static void CreateEmptyDeserializeMethodCreation(TypeBuilder typeBuilder, Type serialableType)
        {
            ILGenerator il;
            // CreateFromElement(Element, object) returns a new object; in a serialize-only type it
            // always throws.
            il = typeBuilder.DefineMethod("CreateFromElement", methodAttributes, SerializationTypes.OBJECT,
                new[] { SerializationTypes.ELEMENT, SerializationTypes.OBJECT }
            ).GetILGenerator();

            LocalBuilder type;
            type = il.DeclareLocal(serialableType);

            il.Emit(OpCodes.Nop);
            il.Emit(OpCodes.Newobj, SerializationTypes.NOTIMPLEMENTED_CTOR);
            il.Emit(OpCodes.Throw);
        }

        /// <summary>
        /// Create the method to deserialize from an element.
        /// </summary>
        /// <param name="typeBuilder">The builder to add the deserialize method to.</param>
        /// <param name="members">The description of the parameters used for serialization.</param>
        /// <param name="serialableType">The type of the object the element can be deserialized from.</param>
        private static void CreateDeserializeMethodCreation(TypeBuilder typeBuilder, IEnumerable<SerializationParameter> members, Type serialableType)
        {
            ILGenerator il;
            il = typeBuilder.DefineMethod("CreateFromElement", methodAttributes, SerializationTypes.OBJECT,
                new[] { SerializationTypes.ELEMENT, SerializationTypes.OBJECT }
            ).GetILGenerator();

            LocalBuilder type;
            type = il.DeclareLocal(serialableType);

            LocalBuilder boolType;
            boolType = il.DeclareLocal(SerializationTypes.BOOL);

            LocalBuilder unknownValue;
            unknownValue = il.DeclareLocal(SerializationTypes.OBJECT);

            ConstructorInfo typeEmptyConstructor;
            typeEmptyConstructor = serialableType.GetConstructor(Type.EmptyTypes);
            if (typeEmptyConstructor == null)
                throw new InvalidOperationException(serialableType.FullName + " does not have an empty public constructor.");

            // Stloc_0 relies on 'type' being the first local declared here; declaring another
            // local ahead of it would break this and the Ldloc_0 below.
            il.Emit(OpCodes.Newobj, typeEmptyConstructor);
            il.Emit(OpCodes.Stloc_0);

            // Arg 2 is the state object passed to member code, as arg 3 is in the in-place
            // overload.
            il.Emit(OpCodes.Ldarg_2);
            il.Emit(OpCodes.Stloc, unknownValue);

            WriteDeserializeCode(serialableType, typeBuilder, il, members, boolType, type, unknownValue);

            il.Emit(OpCodes.Ldloc_0);
            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Write the code for deserializing values from an element to an object.
        /// </summary>
        private static void WriteDeserializeCode(
            Type baseType,
            TypeBuilder typeBuilder, ILGenerator il,
            IEnumerable<SerializationParameter> members,
            LocalBuilder boolType,
            LocalBuilder type,
            LocalBuilder state)
        {
            // Call deserialize method for each member.
            foreach (SerializationParameter member in members)
            {
                // Members share the bool local as scratch space and write into the object held in
                // 'type'.
                member.BuildDeserialization(baseType, typeBuilder, il, boolType, type, state);
            }
        }

        /// <summary>
        /// Create an empty deserialize method.
        /// </summary>
        /// <param name="typeBuilder">The builder to add the deserialize method to.</param>
        /// <param name="serialableType">The type of the object the element can be deserialized from.</param>
        private static void CreateEmptyDeserializeMethod(TypeBuilder typeBuilder, Type serialableType)
        {
            ILGenerator il;
            // This void overload takes (Element, target object, state) and fills an existing
            // object; here it always throws.
            il = typeBuilder.DefineMethod("CreateFromElement", methodAttributes, SerializationTypes.VOID,
                new[] { SerializationTypes.ELEMENT, SerializationTypes.OBJECT, SerializationTypes.OBJECT }
            ).GetILGenerator();

            LocalBuilder type;
            type = il.DeclareLocal(serialableType);

            il.Emit(OpCodes.Nop);
            il.Emit(OpCodes.Newobj, SerializationTypes.NOTIMPLEMENTED_CTOR);
            il.Emit(OpCodes.Throw);
        }

        /// <summary>
        /// Create the method to deserialize from an element to a provided object.
        /// </summary>
        /// <param name="typeBuilder">The builder to add the deserialize method to.</param>
        /// <param name="members">The description of the parameters used for serialization.</param>
        /// <param name="serialableType">The type of the object the element can be deserialized from.</param>
        private static void CreateDeserializeMethod(TypeBuilder typeBuilder, IEnumerable<SerializationParameter> members, Type serialableType)
        {
            ILGenerator il;
            il = typeBuilder.DefineMethod("CreateFromElement", methodAttributes, SerializationTypes.VOID,
                new[] { SerializationTypes.ELEMENT, SerializationTypes.OBJECT, SerializationTypes.OBJECT }
            ).GetILGenerator();

            LocalBuilder type;
            type = il.DeclareLocal(serialableType);

            LocalBuilder boolType;
            boolType = il.DeclareLocal(SerializationTypes.BOOL);

            LocalBuilder unknownValue;
            unknownValue = il.DeclareLocal(SerializationTypes.OBJECT);


            il.Emit(OpCodes.Ldarg_2);
            // A target not of the serializable type becomes null, and member code then writes
            // through that null reference.
            il.Emit(OpCodes.Isinst, serialableType);
            il.Emit(OpCodes.Stloc, type);

            il.Emit(OpCodes.Ldarg_3);
            il.Emit(OpCodes.Stloc, unknownValue);

            WriteDeserializeCode(serialableType, typeBuilder, il, members, boolType, type, unknownValue);
            il.Emit(OpCodes.Ret);
        }

        /// <summary>
        /// Add the attribute objects for the metadata to the ElementSerializer.
        /// </summary>
        /// <param name="typeBuilder">The type builder to add the metadata to.</param>
        /// <param name="parameters">The description of the serialization parameters.</param>
        private static void CreateSerializationMemberAttributes(TypeBuilder typeBuilder, IEnumerable<SerializationParameter> parameters)
        {
            foreach (var parameter in parameters)
            {
                // Each parameter records its own metadata on the generated type.
                parameter.AddSerializationMemberToType(typeBuilder);
            }
        }

    }
}
