/*
 * Resolves the Type, MethodInfo and ConstructorInfo handles needed to build serialization code
 * with System.Reflection.Emit once, when the class is first used. Static field initializers run in
 * textual order, so each MethodInfo field depends on the Type fields declared above it, and moving
 * one of them below its users would leave it null during initialization. A property lookup that
 * returns null makes the class initializer throw, and any later access then fails with
 * TypeInitializationException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using Meldanix.Public;



namespace Meldanix.Types.Serialization
{
    /// <summary>
    /// Holds type information for building generic assemblies.
    /// </summary>
    /// <remarks>Will be mostly used by auto generated serialization types.</remarks>
    internal static class SerializationTypes
    {
        /// <summary>
        /// Types are resolved once so that emitting code does not repeat typeof or reflection
        /// lookups.
        /// </summary>
        internal static readonly Type STRING = typeof(string);

        internal static readonly Type STRING_ARRAY = typeof(string[]);

        internal static readonly Type INT32 = typeof(int);

        internal static readonly Type INT64 = typeof(Int64);

        internal static readonly Type DATETIME = typeof(DateTime);

        internal static readonly Type BOOL = typeof(bool);

        internal static readonly Type OBJECT = typeof(object);

        internal static readonly Type ELEMENT = typeof(Element);

        internal static readonly Type DICTIONARY = typeof(IDictionary);

        internal static readonly Type IELEMENTBUILDER = typeof(IElementBuilder);

        /// <summary>
        /// Static classes such as Convert and Utility are only sources for the static MethodInfo
        /// lookups below.
        /// </summary>
        internal static readonly Type CONVERT = typeof(Convert);

        internal static readonly Type ELEMENTSERIALIZATION = typeof(ElementSerialization);
        
        internal static readonly Type GENERIC_ILIST = typeof(IList<>);
        
        internal static readonly Type GENERIC_IENUMERABLE = typeof(IEnumerable<>);
        
        /// <summary>
        /// ElementSerializer&lt;&gt; is open, so it must be closed with MakeGenericType before its
        /// members can be used in emitted code.
        /// </summary>
        internal static readonly Type ELEMENTSERIALIZER = typeof(ElementSerializer<>);

        internal static readonly Type ELEMENTDESERIALIZER = typeof(ElementDeserializer<>);

        internal static readonly Type ELEMENTSERIALIZERFACTORYIMPL = typeof(ElementSerializerFactoryImpl);

        internal static readonly Type VOID = typeof(void);

        internal static readonly Type UTILITY = typeof(Utility);

        internal static readonly Type ELEMENTLIST = typeof(ElementList);

        /// <summary>
        /// Open generic types that callers close with MakeGenericType before use.
        /// </summary>
        internal static readonly Type FUNC = typeof(Func<,,>);

        /// <summary>
        /// Example: FUNC.MakeGenericType(OBJECT, STRING, BOOL) gives Func&lt;object, string,
        /// bool&gt;, while ACTION's three type arguments are all parameters.
        /// </summary>
        internal static readonly Type ACTION = typeof(Action<,,>);

        //
        // Cached MethodInfo.
        //
        internal static MethodInfo IDICTIONARY_SET_ITEM = DICTIONARY.GetProperty("Item").GetSetMethod();

        /// <summary>
        /// The IDictionary indexer takes and returns object, so value types read through it must be
        /// unboxed or converted.
        /// </summary>
        internal static MethodInfo IDICTIONARY_GET_ITEM = DICTIONARY.GetProperty("Item").GetGetMethod();

        /// <summary>
        /// GetProperty("Item") throws AmbiguousMatchException if Element has more than one indexer.
        /// </summary>
        internal static MethodInfo ELEMENT_GET_ITEM = ELEMENT.GetProperty("Item").GetGetMethod();

        internal static MethodInfo ELEMENT_SET_ITEM = ELEMENT.GetProperty("Item").GetSetMethod();

        internal static MethodInfo ELEMENT_GET_PROPERTIES = ELEMENT.GetProperty("Properties").GetGetMethod();

        internal static MethodInfo ELEMENT_SET_NAME = ELEMENT.GetProperty("Name").GetSetMethod();

        /// <summary>
        /// Looked up by name alone with the default public flags, so this is null if the method is
        /// not public.
        /// </summary>
        internal static MethodInfo ISOBJECTEMPTYSTRINGORNULL = typeof(SerializationUtility).GetMethod("IsObjectEmptyStringOrNull");

        /// <summary>
        /// Each Convert overload takes object, so emitted code passes a boxed value;
        /// Convert.ToString(object) returns an empty string for null.
        /// </summary>
        internal static MethodInfo CONVERT_STRING = CONVERT.GetMethod("ToString", BindingFlags.Static | BindingFlags.Public, null, new Type[] { OBJECT }, null);

        /// <summary>
        /// Convert.ToInt32(object) returns 0 for null, so a missing dictionary value becomes 0
        /// instead of throwing.
        /// </summary>
        internal static MethodInfo CONVERT_INT32 = CONVERT.GetMethod("ToInt32", BindingFlags.Static | BindingFlags.Public, null, new Type[] { OBJECT }, null);

        internal static MethodInfo CONVERT_INT64 = CONVERT.GetMethod("ToInt64", BindingFlags.Static | BindingFlags.Public, null, new Type[] { OBJECT }, null);

        internal static MethodInfo CONVERT_BOOL = CONVERT.GetMethod("ToBoolean", BindingFlags.Static | BindingFlags.Public, null, new Type[] { OBJECT }, null);

        internal static MethodInfo CONVERT_DECIMAL = CONVERT.GetMethod("ToDecimal", BindingFlags.Static | BindingFlags.Public, null, new Type[] { OBJECT }, null);
        
        /// <summary>
        /// Convert has no ToFloat method, so this field is null; emitting a call with it fails.
        /// </summary>
        internal static MethodInfo CONVERT_FLOAT = CONVERT.GetMethod("ToFloat", BindingFlags.Static | BindingFlags.Public, null, new Type[] { OBJECT }, null);
        
        internal static MethodInfo CONVERT_DOUBLE = CONVERT.GetMethod("ToDouble", BindingFlags.Static | BindingFlags.Public, null, new Type[] { OBJECT }, null);

        /// <summary>
        /// Convert.ToChar(object) throws for a string that is not exactly one character long.
        /// </summary>
        internal static MethodInfo CONVERT_CHAR = CONVERT.GetMethod("ToChar", BindingFlags.Static | BindingFlags.Public, null, new Type[] { OBJECT }, null);
        
        /// <summary>
        /// Uses the exact parameter lists, so overloads with other parameters are not matched.
        /// </summary>
        internal static MethodInfo DATETIME_TO_EPOCH = UTILITY.GetMethod("DateTimeToEpoch", BindingFlags.Static | BindingFlags.Public, null, new Type[] { DATETIME }, null);

        /// <summary>
        /// Null if Utility has no public static EpochToDateTime taking exactly Int64.
        /// </summary>
        internal static MethodInfo EPOCH_TO_DATETIME = UTILITY.GetMethod("EpochToDateTime", BindingFlags.Static | BindingFlags.Public, null, new Type[] { INT64 }, null);

        /// <summary>
        /// Selects the overload taking an int key, matching the HashCode value the generated types
        /// expose.
        /// </summary>
        internal static MethodInfo ELEMENTSERIALIZERFACTORYIMPL_GETELEMENTSERIALIZER = ELEMENTSERIALIZERFACTORYIMPL.GetMethod("GetElementSerializer", new Type[] { INT32 });

        /// <summary>
        /// GetMethod with a type array matches only public methods whose single parameter is int.
        /// </summary>
        internal static MethodInfo ELEMENTSERIALIZERFACTORYIMPL_GETELEMENTDESERIALIZER = ELEMENTSERIALIZERFACTORYIMPL.GetMethod("GetElementDeserializer", new Type[] { INT32 });

        /// <summary>
        /// Emitting Newobj with this constructor followed by Throw gives a method body that throws
        /// NotImplementedException.
        /// </summary>
        internal static ConstructorInfo NOTIMPLEMENTED_CTOR = typeof(NotImplementedException).GetConstructor(Type.EmptyTypes);
    }
}
