/*
 * Emits IL that copies one value between an object and a string-keyed element, reaching the value
 * through a dotted property path. The constructor splits the path and picks the key.
 * BuildSerialization and BuildDeserialization then walk the path with reflection and emit getter
 * and setter calls, boxing and conversions, or calls into nested element serializers for keyed
 * complex values and lists. When a custom delegate is supplied, both directions instead emit a
 * private field named after the key and invoke it, and AttachDelegate must later store the
 * delegate into that field on an instance of the built type. The FieldBuilder cache lets both
 * directions share that one field.
 */
using Meldanix.Types.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Each instance describes one mapped member: the path segments, the element key, an optional
    /// serializer key for nested or list values, and an optional delegate that replaces the
    /// standard emission.
    /// </summary>
    internal class SerializationParameter
    {
        /// <summary>
        /// Key used with the element's indexer in both directions and in the delegate field name.
        /// It is never null after construction because it falls back to the first path segment.
        /// </summary>
        private string _renameValue;
        /// <summary>
        /// Property names walked in order from the base type. There is always at least one entry,
        /// because Split returns at least one string.
        /// </summary>
        private string[] _path;
        /// <summary>
        /// Serializer key applied only at the last path step. It is required when that step is a
        /// list or enumerable. For other non-string class types it selects the nested element
        /// serializer instead of copying the reference.
        /// </summary>
        private SerializerKey? _serializerHash;
        /// <summary>
        /// Delegate kept as object. Its runtime generic arguments decide the shape of the emitted
        /// call, and AttachDelegate copies it into the generated field.
        /// </summary>
        private object _customDelegate;

        /// <summary>
        /// Caches the delegate field by name, so serialization and deserialization emission reuse
        /// one field instead of each defining its own.
        /// </summary>
        private Dictionary<string, FieldBuilder> _fieldToBuilder = new Dictionary<string, FieldBuilder>();

        internal SerializationParameter(string property, string rename, object customDelegate = null, SerializerKey? typeCode = null)
        {
            // For example, "Address.City" yields ["Address", "City"]. With no rename the key
            // becomes "Address", the first segment, not the last.
            _path = property.Split('.');
            if (string.IsNullOrEmpty(rename))
                _renameValue = _path[0];
            else
                _renameValue = rename;

            _serializerHash = typeCode;
            _customDelegate = customDelegate;
        }

        /// <summary>
        /// Stores the delegate into the private field of an already built instance. The type must
        /// come from a builder on which the delegate field was emitted; otherwise GetField returns
        /// null and SetValue is called on null.
        /// </summary>
        internal void AttachDelegate(Type type, IElementBuilder builder)
        {
            if (_customDelegate != null)
            {
                // The name format matches the field defined during emission: key "City" gives
                // "_City_delegate".
                FieldInfo info = type.GetField("_" + _renameValue + "_delegate", BindingFlags.NonPublic | BindingFlags.Instance);
                info.SetValue(builder, _customDelegate);
            }
        }

        /// <summary>
        /// Emits element[key] = value. Element and key are pushed first, so whichever branch runs
        /// only has to leave one object on top of the stack for the set_Item call.
        /// </summary>
        internal void BuildSerialization(Type baseType, TypeBuilder typeBuilder, ILGenerator il, LocalBuilder element,
            LocalBuilder type, LocalBuilder state)
        {
            il.Emit(OpCodes.Ldloc, element);
            il.Emit(OpCodes.Ldstr, _renameValue);

            //Build Delegate Serialization
            if (_customDelegate == null)
            {
                BuildStandardSerialization(baseType, il, element, type);
            }
            else
            {
                BuildSerializeDelegateField(baseType, typeBuilder, il, element, type, state);
            }

            // Consumes element, key and value. The value slot is typed object, which is why every
            // value-type branch below ends in a box.
            il.EmitCall(OpCodes.Callvirt, SerializationTypes.ELEMENT_SET_ITEM, new Type[] { SerializationTypes.STRING, SerializationTypes.OBJECT });
        }

        /// <summary>
        /// Walks the path, leaving each step's getter result on the stack as the receiver for the
        /// next step.
        /// </summary>
        private void BuildStandardSerialization(Type baseType, ILGenerator il, LocalBuilder element, LocalBuilder type)
        {
            //Build serialization the standard way
            //Push the starting item
            Type currentType = baseType;
            String prop = null;
            for (Int32 i = 0; i < _path.Length; i++)
            {
                // Only the first step pushes the instance local. Later steps call their getter on
                // the previous result, which is already on the stack.
                Boolean push = (i == 0);
                // True for every step except the last. The serializer key and list detection apply
                // only to the last step.
                Boolean continueLoop = i < _path.Length - 1;
                prop = _path[i];
                // Uses the interface-aware lookup, so a path can pass through interface-typed
                // properties.
                PropertyInfo propInfo = FindPropertyOnType(currentType, prop);
                if (propInfo == null)
                {
                    // The message is passed as the paramName argument of ArgumentNullException.
                    throw new ArgumentNullException("Could not find " + prop);
                }

                //if the prop is a list or IEnumerable type, emit the nested serializer call
                Boolean haveEmittedlist = false;
                if (!continueLoop && propInfo.PropertyType != SerializationTypes.STRING)
                {
                    // Interfaces are checked before the property's own type, and the first IList<>
                    // or IEnumerable<> found decides the element type. For example, List<int>
                    // yields int.
                    List<Type> typeList = new List<Type>(propInfo.PropertyType.GetInterfaces());
                    typeList.Add(propInfo.PropertyType);
                    foreach (Type it in typeList)
                    {
                        if (it.IsGenericType)
                        {
                            if (it.GetGenericTypeDefinition() == SerializationTypes.GENERIC_ILIST
                                || it.GetGenericTypeDefinition() == SerializationTypes.GENERIC_IENUMERABLE)
                            {
                                //push the serialziers on the stack to handle using listElem
                                Type innerType = it.GetGenericArguments()[0];
                                // A list cannot be serialized without a serializer key. The check
                                // runs at emit time, not when the generated code runs.
                                if (_serializerHash.HasValue == false)
                                {
                                    throw new ArgumentException("Serializer needed for Type: " + innerType);
                                }
                                EmitNestedSerializeProperty(il, propInfo, type, innerType, _serializerHash.Value);
                                haveEmittedlist = true;
                                break;
                            }
                        }
                    }
                }
                // Non-list steps go through the property emitter. The key is passed only on the
                // last step, so intermediate class steps just call their getter.
                if (!haveEmittedlist)
                    EmitSerializeProperty(il, propInfo, type, (continueLoop) ? null : _serializerHash, push);
                // The next lookup runs on the declared property type, not on the runtime type.
                if (continueLoop)
                    currentType = propInfo.PropertyType;
            }
        }

        /// <summary>
        /// Emits this._&lt;key&gt;_delegate.Invoke(instance[, state]) and converts the result into
        /// an object for set_Item.
        /// </summary>
        private void BuildSerializeDelegateField(Type baseType, TypeBuilder typeBuilder, ILGenerator il, LocalBuilder element,
            LocalBuilder type, LocalBuilder state)
        {
            String delegateVariableName = "_" + _renameValue + "_delegate";
            Type delegateType = _customDelegate.GetType();
            Type[] types = delegateType.GetGenericArguments();
            FieldBuilder builder;
            // Reuses the field if deserialization has already defined it for this key.
            if (!_fieldToBuilder.TryGetValue(delegateVariableName, out builder))
            {
                builder = typeBuilder.DefineField(delegateVariableName, delegateType, FieldAttributes.Private);
                _fieldToBuilder.Add(delegateVariableName, builder);
            }
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, builder);
            il.Emit(OpCodes.Ldloc, type);
            // Only delegates whose generic definition is SerializationTypes.FUNC receive the state
            // local as an extra argument.
            if (delegateType.GetGenericTypeDefinition() == SerializationTypes.FUNC)
                il.Emit(OpCodes.Ldloc, state);
            il.EmitCall(OpCodes.Callvirt, delegateType.GetMethod("Invoke"), null);
            // The last generic argument is taken as the type of the value the delegate returns.
            Type resultType = types[types.Length - 1];
            if (IsValueType(resultType))
            {
                // DateTime results are stored as boxed Int64 epoch values, matching the DateTime
                // property branch.
                if (resultType == SerializationTypes.DATETIME)
                {
                    il.EmitCall(OpCodes.Call, SerializationTypes.DATETIME_TO_EPOCH, new Type[] { SerializationTypes.DATETIME });
                    il.Emit(OpCodes.Box, SerializationTypes.INT64);
                }
                else
                {
                    il.Emit(OpCodes.Box, resultType);
                }
            }
        }

        /// <summary>
        /// Emits the read for one path step. pushTypeToStack is true only on the first step, and
        /// hashCode is non-null only on the last.
        /// </summary>
        private static void EmitSerializeProperty(ILGenerator il, PropertyInfo propInfo, LocalBuilder type, SerializerKey? hashCode, Boolean pushTypeToStack)
        {
            // IsValueType treats every non-class type (structs, enums, interfaces) as a value that
            // must be boxed.
            if (IsValueType(propInfo.PropertyType))
            {
                //Get the value off of the property to the stack and just serialize this
                if (pushTypeToStack)
                    il.Emit(OpCodes.Ldloc, type);

                MethodInfo method = propInfo.GetGetMethod(true);
                if (method == null)
                {
                    throw new ArgumentNullException("Property has no get method: " + propInfo.Name);
                }
                il.EmitCall(OpCodes.Callvirt, method, null);
                // Enums are boxed, converted through the object-taking Int64 convert, then boxed
                // again. An enum is therefore stored as a boxed Int64, not as its enum type.
                if (propInfo.PropertyType.IsEnum)
                {
                    il.Emit(OpCodes.Box, propInfo.PropertyType);
                    il.EmitCall(OpCodes.Call, SerializationTypes.CONVERT_INT64, new Type[] { SerializationTypes.OBJECT });
                    il.Emit(OpCodes.Box, SerializationTypes.INT64);
                }
                else if (propInfo.PropertyType == SerializationTypes.DATETIME)
                {
                    il.EmitCall(OpCodes.Call, SerializationTypes.DATETIME_TO_EPOCH, new Type[] { SerializationTypes.DATETIME });
                    il.Emit(OpCodes.Box, SerializationTypes.INT64);
                }
                else
                {
                    il.Emit(OpCodes.Box, propInfo.PropertyType);
                }
            }
            else if (propInfo.PropertyType != SerializationTypes.STRING && hashCode.HasValue)
            {
                LocalBuilder parent = null;
                // When an earlier step left the parent on the stack, it is parked in a new local.
                // This lets the serializer be pushed first as the call receiver.
                if (!pushTypeToStack)
                {
                    parent = il.DeclareLocal(propInfo.DeclaringType);
                    il.Emit(OpCodes.Stloc, parent);
                }
                //Get the serialzier off the stack
                //push the argument needed for the serialziermethod
                il.Emit(OpCodes.Ldc_I4, hashCode.GetHashCode());
                // Looks up the nested serializer by the key's hash code, which is baked into the
                // IL as an Int32 constant at emit time.
                il.EmitCall(OpCodes.Call,
                    SerializationTypes.ELEMENTSERIALIZERFACTORYIMPL_GETELEMENTSERIALIZER.MakeGenericMethod(propInfo.PropertyType),
                    null);

                //Get value
                il.Emit(OpCodes.Ldloc, parent ?? type);
                il.EmitCall(OpCodes.Callvirt, propInfo.GetGetMethod(true), null);

                // CreateElement(T) turns the property value into an element, and that element
                // becomes the stored value.
                MethodInfo method = SerializationTypes.ELEMENTSERIALIZER.MakeGenericType(propInfo.PropertyType).GetMethod("CreateElement",
                    new Type[] { propInfo.PropertyType });
                il.EmitCall(OpCodes.Callvirt, method, null);
            }
            else
            {
                // Strings, and class-typed steps that carry no key, keep the raw reference. An
                // intermediate result becomes the receiver for the next getter.
                if (pushTypeToStack)
                    il.Emit(OpCodes.Ldloc, type);

                MethodInfo method = propInfo.GetGetMethod(true);
                if (method == null)
                {
                    throw new ArgumentNullException("Property has no get method: " + propInfo.Name);
                }
                il.EmitCall(OpCodes.Callvirt, method, null);
            }
        }

        /// <summary>
        /// Emits serializer.CreateElementList(value) for a list-typed last step. genericListType is
        /// the item type found through IList&lt;&gt; or IEnumerable&lt;&gt;.
        /// </summary>
        private void EmitNestedSerializeProperty(ILGenerator il, PropertyInfo propInfo, LocalBuilder type, Type genericListType, SerializerKey hashCode)
        {
            LocalBuilder parent = null;
            // A path longer than one means the parent is already on the stack from earlier steps.
            // It must be moved into a local before the serializer is pushed beneath it.
            if (_path.Length > 1)
            {
                parent = il.DeclareLocal(propInfo.DeclaringType);
                il.Emit(OpCodes.Stloc, parent);
            }
            il.Emit(OpCodes.Ldc_I4, hashCode.GetHashCode());
            il.EmitCall(OpCodes.Call,
                    SerializationTypes.ELEMENTSERIALIZERFACTORYIMPL_GETELEMENTSERIALIZER.MakeGenericMethod(genericListType),
                    null);

            //get value
            il.Emit(OpCodes.Ldloc, parent ?? type);
            il.EmitCall(OpCodes.Callvirt, propInfo.GetGetMethod(true), null);

            //call create
            MethodInfo method = SerializationTypes.ELEMENTSERIALIZER.MakeGenericType(genericListType).GetMethod("CreateElementList",
                    new Type[] { SerializationTypes.GENERIC_ILIST.MakeGenericType(genericListType) });
            // Leaves the produced element list on the stack for the set_Item call in
            // BuildSerialization.
            il.EmitCall(OpCodes.Callvirt, method, null);
        }

        /// <summary>
        /// Emits a read of element[key] from argument 1, skips the write when the value counts as
        /// absent, and otherwise writes it into the object. With a delegate, an absent value still
        /// invokes the delegate, passing a default.
        /// </summary>
        internal void BuildDeserialization(Type baseType, TypeBuilder typeBuilder, ILGenerator il, LocalBuilder boolType,
            LocalBuilder type, LocalBuilder state)
        {
            //Load the element and key onto the stack
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, _renameValue);

            //Call get_item to load the new item onto the stack
            il.EmitCall(OpCodes.Callvirt, SerializationTypes.ELEMENT_GET_ITEM, new Type[] { SerializationTypes.STRING });
            // The standard mapping treats only null as absent. The delegate mapping uses
            // ISOBJECTEMPTYSTRINGORNULL, whose true result leads to the same branch.
            if (_customDelegate == null)
            {
                il.Emit(OpCodes.Ldnull);
                il.Emit(OpCodes.Ceq);
            }
            else
            {
                il.EmitCall(OpCodes.Call, SerializationTypes.ISOBJECTEMPTYSTRINGORNULL, new Type[] { SerializationTypes.OBJECT });
            }
            // The flag is kept in the boolType local and reloaded for the branch.
            il.Emit(OpCodes.Stloc, boolType);
            il.Emit(OpCodes.Ldloc, boolType);
            // Despite its name, the branch to this label is taken when the value is absent. The
            // code before the label runs only when a value exists.
            Label has_element = il.DefineLabel();
            il.Emit(OpCodes.Brtrue_S, has_element);
            if (_customDelegate == null)
            {
                // Local 0 is loaded as the receiver for the first setter or getter in the path.
                // The standard emitters never read the type local.
                il.Emit(OpCodes.Ldloc_0);
                BuildStandardDeserialization(baseType, il, type);
                // Absent values jump here, leaving the property unchanged.
                il.MarkLabel(has_element);
            }
            else
            {
                // The delegate emitter marks the label itself, because both the present and absent
                // paths must invoke the delegate.
                BuildDeserializeDelegateField(baseType, typeBuilder, il, type, state, has_element);
            }
        }

        /// <summary>
        /// Mirrors BuildStandardSerialization. Only the last step reads element[key] and sets it;
        /// earlier steps call getters to reach the receiver.
        /// </summary>
        private void BuildStandardDeserialization(Type baseType, ILGenerator il, LocalBuilder type)
        {
            Type currentType = baseType;
            String propName = null;
            for (Int32 i = 0; i < _path.Length; i++)
            {
                Boolean isLastProperty = (i >= _path.Length - 1);
                propName = _path[i];
                // Looks up with GetProperty on the current type only, without the interface search
                // used when serializing.
                PropertyInfo propInfo = currentType.GetProperty(propName);
                if (propInfo == null)
                {
                    throw new ArgumentNullException("Could not find " + propName);
                }

                Boolean haveEmittedlist = false;
                // List detection applies only to the last non-string property, as in
                // serialization.
                if (isLastProperty && propInfo.PropertyType != SerializationTypes.STRING)
                {
                    List<Type> typeList = new List<Type>(propInfo.PropertyType.GetInterfaces());
                    typeList.Add(propInfo.PropertyType);
                    foreach (Type it in typeList)
                    {
                        if (it.IsGenericType)
                        {
                            if (it.GetGenericTypeDefinition() == SerializationTypes.GENERIC_ILIST
                                || it.GetGenericTypeDefinition() == SerializationTypes.GENERIC_IENUMERABLE)
                            {
                                //push the deserialziers on the stack for use with listElem
                                Type innerType = it.GetGenericArguments()[0];
                                if (_serializerHash.HasValue == false)
                                {
                                    throw new ArgumentException("Serializer needed for Type: " + innerType);
                                }
                                EmitNestedDeserializeProperty(il, propInfo, type, innerType, _serializerHash.Value);
                                haveEmittedlist = true;
                                break;
                            }
                        }
                    }
                }
                // The serializer key is passed only on the last step, so intermediate class steps
                // fall into the getter branch.
                if (!haveEmittedlist)
                    EmitDeserializeProperty(il, propInfo, type, (isLastProperty) ? _serializerHash : null);
                if (!isLastProperty)
                    currentType = propInfo.PropertyType;
            }
        }

        /// <summary>
        /// Emits this._&lt;key&gt;_delegate.Invoke(instance, value[, state]) and hands the present
        /// and absent branches to the struct or class variant.
        /// </summary>
        private void BuildDeserializeDelegateField(Type baseType, TypeBuilder typeBuilder, ILGenerator il, LocalBuilder type,
            LocalBuilder state, Label label)
        {
            String delegateVariableName = "_" + _renameValue + "_delegate";
            Type delegateType = _customDelegate.GetType();
            Type[] types = delegateType.GetGenericArguments();
            FieldBuilder builder;
            // Reuses the field if serialization has already defined it for this key.
            if (!_fieldToBuilder.TryGetValue(delegateVariableName, out builder))
            {
                builder = typeBuilder.DefineField(delegateVariableName, delegateType, FieldAttributes.Private);
                _fieldToBuilder.Add(delegateVariableName, builder);
            }
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, builder);
            il.Emit(OpCodes.Ldloc, type);
            // The element value is read again here because the earlier read was consumed by the
            // absence test.
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, _renameValue);
            il.EmitCall(OpCodes.Callvirt, SerializationTypes.ELEMENT_GET_ITEM, new Type[] { SerializationTypes.STRING });
            // The second generic argument is taken as the type of the value the delegate accepts,
            // for example DateTime? or String.
            Type underlyingType = types[1];

            // Any generic value type, such as Nullable<T>, takes the struct path. That path wraps
            // the converted value with the type's single-argument constructor.
            if (underlyingType.IsGenericType)
            {
                BuildDeserializeDelegateFieldStruct(baseType, typeBuilder, il, type, state, label,
                    underlyingType, builder, delegateType);
            }
            else
            {
                BuildDeserializeDelegateFieldClass(baseType, typeBuilder, il, type, state, label,
                    underlyingType, builder, delegateType);
            }
        }

        /// <summary>
        /// On the present path the converted value is wrapped in underlyingType. On the absent path
        /// a default-initialised local of that type is passed instead, so a Nullable&lt;T&gt;
        /// arrives without a value.
        /// </summary>
        private void BuildDeserializeDelegateFieldStruct(Type baseType, TypeBuilder typeBuilder, ILGenerator il, LocalBuilder type,
            LocalBuilder state, Label label, Type underlyingType, FieldBuilder fb, Type delegateType)
        {
            //at this point we should have the generic parameter value on the stack (i.e. DateTime?  we what the DateTime val on the stack)
            Type structType = underlyingType.GetGenericArguments()[0];
            // Converts the object to the inner type, then calls underlyingType's constructor that
            // takes it. For DateTime? this turns an Int64 epoch into a DateTime, then builds the
            // nullable.
            WriteConvertForType(il, structType, underlyingType);
            //create local variable so we can initobj
            LocalBuilder local = il.DeclareLocal(underlyingType);
            // Only delegates whose generic definition is SerializationTypes.ACTION receive the
            // state local as the final argument, in both branches.
            if (delegateType.GetGenericTypeDefinition() == SerializationTypes.ACTION)
                il.Emit(OpCodes.Ldloc, state);
            il.EmitCall(OpCodes.Callvirt, delegateType.GetMethod("Invoke"), null);
            Label end = il.DefineLabel();
            // Skips the absent branch after the present call.
            il.Emit(OpCodes.Br_S, end);
            // Target of the branch in BuildDeserialization. The stack is empty here because brtrue
            // consumed the flag, so the field and instance are pushed again.
            il.MarkLabel(label);
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, fb);
            il.Emit(OpCodes.Ldloc, type);
            il.Emit(OpCodes.Ldloca_S, local);
            // Initobj zeroes the local, giving default(underlyingType).
            il.Emit(OpCodes.Initobj, underlyingType);
            il.Emit(OpCodes.Ldloc_S, local);
            if (delegateType.GetGenericTypeDefinition() == SerializationTypes.ACTION)
                il.Emit(OpCodes.Ldloc, state);
            il.EmitCall(OpCodes.Callvirt, delegateType.GetMethod("Invoke"), null);
            il.MarkLabel(end);
        }

        /// <summary>
        /// The present path converts the value unless the delegate takes an element or element
        /// list, which are passed as read. Class types other than String reach GetConvert with
        /// TypeCode.Object and throw at emit time. The absent path passes null.
        /// </summary>
        private void BuildDeserializeDelegateFieldClass(Type baseType, TypeBuilder typeBuilder, ILGenerator il, LocalBuilder type,
            LocalBuilder state, Label label, Type underlyingType, FieldBuilder fb, Type delegateType)
        {
            //at this point we should have the class parameter value on the stack
            if (underlyingType != SerializationTypes.ELEMENT && underlyingType != SerializationTypes.ELEMENTLIST)
                WriteConvertForType(il, underlyingType, null);
            if (delegateType.GetGenericTypeDefinition() == SerializationTypes.ACTION)
                il.Emit(OpCodes.Ldloc, state);
            il.EmitCall(OpCodes.Callvirt, delegateType.GetMethod("Invoke"), null);
            Label end = il.DefineLabel();
            il.Emit(OpCodes.Br_S, end);
            // Absent branch: the stack is empty after brtrue, so the field and instance are pushed
            // again.
            il.MarkLabel(label);
            //null or empty
            il.Emit(OpCodes.Ldarg_0);
            il.Emit(OpCodes.Ldfld, fb);
            il.Emit(OpCodes.Ldloc, type);
            // Null is passed as the value argument.
            il.Emit(OpCodes.Ldnull);
            if (delegateType.GetGenericTypeDefinition() == SerializationTypes.ACTION)
                il.Emit(OpCodes.Ldloc, state);
            il.EmitCall(OpCodes.Callvirt, delegateType.GetMethod("Invoke"), null);
            il.MarkLabel(end);
        }

        /// <summary>
        /// Emits the work for one deserialization step. Primitives and strings are converted and
        /// set, keyed complex values go through the nested deserializer, and anything else is read
        /// with its getter to serve as the next receiver.
        /// </summary>
        private void EmitDeserializeProperty(ILGenerator il, PropertyInfo propInfo, LocalBuilder type, SerializerKey? hashCode)
        {
            if ((IsValueType(propInfo.PropertyType)) || propInfo.PropertyType == SerializationTypes.STRING)
            {
                //Extract primitive type from element 
                il.Emit(OpCodes.Ldarg_1);
                il.Emit(OpCodes.Ldstr, _renameValue);
                il.EmitCall(OpCodes.Callvirt, SerializationTypes.ELEMENT_GET_ITEM, new Type[] { SerializationTypes.STRING });
                // The convert method is chosen by TypeCode. For an enum, Type.GetTypeCode returns
                // the underlying integer code, so an Int32-backed enum uses CONVERT_INT32.
                WriteConvertForType(il, propInfo.PropertyType, null);
                //Set value on property we own
                MethodInfo method = propInfo.GetSetMethod(true);
                if (method == null)
                {
                    throw new ArgumentNullException("Property has no set method: " + propInfo.Name);
                }
                // Consumes the receiver from the path and the converted value. GetSetMethod(true)
                // also returns non-public setters.
                il.EmitCall(OpCodes.Callvirt, method, null);
            }
            else if (hashCode.HasValue)
            {
                //push the argument needed for the serializer lookup
                il.Emit(OpCodes.Ldc_I4, hashCode.GetHashCode());
                // Fetches the nested serializer by the key's hash code, baked in at emit time as
                // in serialization.
                il.EmitCall(OpCodes.Call,
                    SerializationTypes.ELEMENTSERIALIZERFACTORYIMPL_GETELEMENTSERIALIZER.MakeGenericMethod(propInfo.PropertyType),
                    null);

                //Get value
                il.Emit(OpCodes.Ldarg_1);
                il.Emit(OpCodes.Ldstr, _renameValue);
                il.EmitCall(OpCodes.Callvirt, SerializationTypes.ELEMENT_GET_ITEM, new Type[] { SerializationTypes.STRING });
                // Isinst yields null when the stored value is not an element, so a mismatched
                // value reaches CreateFromElement as null.
                il.Emit(OpCodes.Isinst, SerializationTypes.ELEMENT);

                MethodInfo method = SerializationTypes.ELEMENTDESERIALIZER.MakeGenericType(propInfo.PropertyType).GetMethod(
                    "CreateFromElement", new Type[] { SerializationTypes.ELEMENT });
                il.EmitCall(OpCodes.Callvirt, method, null);
                il.EmitCall(OpCodes.Callvirt, propInfo.GetSetMethod(true), null);
            }
            else
            {
                // Reached for intermediate class-typed steps: the getter result becomes the
                // receiver for the next step.
                MethodInfo method = propInfo.GetGetMethod(true);
                if (method == null)
                {
                    throw new ArgumentNullException("Property has no get method: " + propInfo.Name);
                }
                il.EmitCall(OpCodes.Callvirt, method, null);
            }
        }

        /// <summary>
        /// Emits deserializer.CreateFromElementList&lt;TProperty&gt;(element[key] as ElementList)
        /// and sets the result. The concrete list type therefore comes from the property type.
        /// </summary>
        private void EmitNestedDeserializeProperty(ILGenerator il, PropertyInfo propInfo, LocalBuilder type,
            Type genericListType, SerializerKey hashCode)
        {
            il.Emit(OpCodes.Ldc_I4, hashCode.GetHashCode());
            il.EmitCall(OpCodes.Call,
                    SerializationTypes.ELEMENTSERIALIZERFACTORYIMPL_GETELEMENTDESERIALIZER.MakeGenericMethod(genericListType),
                    null);

            //Get value
            il.Emit(OpCodes.Ldarg_1);
            il.Emit(OpCodes.Ldstr, _renameValue);
            il.EmitCall(OpCodes.Callvirt, SerializationTypes.ELEMENT_GET_ITEM, new Type[] { SerializationTypes.STRING });
            // Values that are not element lists become null through isinst.
            il.Emit(OpCodes.Isinst, SerializationTypes.ELEMENTLIST);

            // The generic method is closed over the property type; for example, a List<Foo>
            // property yields CreateFromElementList<List<Foo>>.
            MethodInfo method = GetCreateFromElementListMethod(SerializationTypes.ELEMENTDESERIALIZER.MakeGenericType(genericListType),
                propInfo.PropertyType);
            il.EmitCall(OpCodes.Callvirt, method, null);
            il.EmitCall(OpCodes.Callvirt, propInfo.GetSetMethod(true), null);
        }

        /// <summary>
        /// Returns the first public generic CreateFromElementList with exactly one ElementList
        /// parameter and one type parameter, closed over listType. It throws when none matches.
        /// </summary>
        private static MethodInfo GetCreateFromElementListMethod(Type deserializerType, Type listType)
        {
            foreach (MethodInfo method in deserializerType.GetMethods())
            {
                if (method.Name != "CreateFromElementList" || !method.IsGenericMethod)
                    continue;
                ParameterInfo[] pins = method.GetParameters();
                if (pins.Length != 1)
                    continue;
                if (pins[0].ParameterType != SerializationTypes.ELEMENTLIST)
                    continue;
                if (method.GetGenericArguments().Length != 1)
                    continue;
                return method.MakeGenericMethod(listType);
            }
            throw new InvalidOperationException("Unable to find the CreateFromElementList method");
        }

        /// <summary>
        /// Resolved once. It is null when the attribute has no constructor taking a single String,
        /// and then no attribute is added.
        /// </summary>
        private static readonly ConstructorInfo SerializationMemberAttributeConstructor =
            typeof(Meldanix.Types.Emit.SerializationMemberAttribute).GetConstructor(new Type[] { typeof(String) });

        /// <summary>
        /// Adds a SerializationMemberAttribute carrying the key to the type being built, not to any
        /// of its members.
        /// </summary>
        internal void AddSerializationMemberToType(TypeBuilder typeBuilder)
        {
            if (SerializationMemberAttributeConstructor != null)
            {
                CustomAttributeBuilder cab = new CustomAttributeBuilder(SerializationMemberAttributeConstructor,
                    new Object[] { _renameValue });
                typeBuilder.SetCustomAttribute(cab);
            }
        }

        /// <summary>
        /// Leaves the stack object converted to testType. When nullableGeneric is set, the result
        /// is then wrapped by that type's constructor taking testType.
        /// </summary>
        private static void WriteConvertForType(ILGenerator il, Type testType, Type nullableGeneric)
        {
            TypeCode code = Type.GetTypeCode(testType);
            // DateTime values are read as Int64 epoch numbers, the inverse of the
            // DATETIME_TO_EPOCH step used when serializing.
            if (code == TypeCode.DateTime)
            {
                il.EmitCall(OpCodes.Call, SerializationTypes.CONVERT_INT64, new Type[] { SerializationTypes.OBJECT });
                il.EmitCall(OpCodes.Call, SerializationTypes.EPOCH_TO_DATETIME, new Type[] { SerializationTypes.INT64 });
            }
            else
            {
                il.EmitCall(OpCodes.Call, GetConvert(code), new Type[] { SerializationTypes.OBJECT });
            }
            if (nullableGeneric != null)
            {
                il.Emit(OpCodes.Newobj, nullableGeneric.GetConstructor(new Type[] { testType }));
            }
        }

        /// <summary>
        /// Maps a TypeCode to its convert method. Only these eight codes are supported; any other
        /// code, such as Object, Byte or Int16, throws at emit time.
        /// </summary>
        private static MethodInfo GetConvert(TypeCode tc)
        {
            switch (tc)
            {
                case TypeCode.Int32:
                    return SerializationTypes.CONVERT_INT32;

                case TypeCode.Int64:
                    return SerializationTypes.CONVERT_INT64;

                case TypeCode.Boolean:
                    return SerializationTypes.CONVERT_BOOL;

                case TypeCode.Decimal:
                    return SerializationTypes.CONVERT_DECIMAL;

                case TypeCode.Single:
                    return SerializationTypes.CONVERT_FLOAT;

                case TypeCode.Double:
                    return SerializationTypes.CONVERT_DOUBLE;

                case TypeCode.Char:
                    return SerializationTypes.CONVERT_CHAR;

                case TypeCode.String:
                    return SerializationTypes.CONVERT_STRING;
            }
            throw new InvalidOperationException("Could not find Convert Method for Type " + tc.ToString());
        }

        /// <summary>
        /// Type.IsClass is false for structs, enums and interfaces, so all of these count as values
        /// here.
        /// </summary>
        private static Boolean IsValueType(Type testType)
        {
            return !testType.IsClass;
        }

        /// <summary>
        /// XORs in the path segments, key, serializer key and delegate, each multiplied by the next
        /// power of 29. For example, path ["A","B"] gives h(A)*1 ^ h(B)*29, then the key times 841.
        /// Products wrap on overflow in the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 0;
            int mul = 1;
            foreach (string s in _path)
            {
                hash = hash ^ (s.GetHashCode() * mul);
                mul = mul * 29;
            }
            if (_renameValue != null)
            {
                hash = hash ^ (_renameValue.GetHashCode() * mul);
                mul = mul * 29;
            }
            if (_serializerHash.HasValue)
            {
                // The nullable's hash equals the key's own hash, since HasValue is true.
                hash = hash ^ (_serializerHash.GetHashCode() * mul);
                mul = mul * 29;
            }
            if (_customDelegate != null)
            {
                hash = hash ^ (_customDelegate.GetHashCode() * mul);
                mul = mul * 29;
            }
            return hash;
        }

        /// <summary>
        /// GetProperty on an interface type does not search inherited interfaces, so this recurses
        /// through GetInterfaces. The first interface that declares the name wins.
        /// </summary>
        private static PropertyInfo FindPropertyOnType(Type type, string propertyName)
        {
            PropertyInfo info = type.GetProperty(propertyName);
            if (info == null && type.IsInterface)
            {
                Type[] interfaces = type.GetInterfaces();
                foreach (Type interfaceType in interfaces)
                {
                    info = FindPropertyOnType(interfaceType, propertyName);
                    if (info != null)
                        break;
                }
            }
            return info;
        }
    }
}
