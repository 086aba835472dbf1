using Meldanix.Server.Workflow;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Meldanix.Server.Workflow
{
  /// <summary>
  /// Convenience methods used to work with the various workflow services.
  /// </summary>
  public static class WorkflowServiceUtility
  {
    /// <summary>
    /// Gets the corresponding <see cref="System.Nullable{T}"/> for a <see cref="TypeCode"/> instance.
    /// </summary>
    /// <param name="typeCode">Assumed that the <see cref="TypeCode"/> represents either a value type or string.</param>
    /// <returns>
    /// Otherwise, <c>null</c> is returned meaning that the <see cref="TypeCode"/> doesn't
    /// represent a value type.
    /// </returns>
    public static Type GetNullableType(this TypeCode typeCode)
    {
      Type result = null;

      // String, Object, DBNull and Empty are not listed and give null, since none has a nullable
      // value form.
      switch (typeCode)
      {
        case TypeCode.Boolean:
          result = typeof(Boolean?);
          break;

        case TypeCode.Byte:
          result = typeof(Byte?);
          break;

        case TypeCode.Char:
          result = typeof(Char?);
          break;

        case TypeCode.Decimal:
          result = typeof(Decimal?);
          break;

        case TypeCode.Double:
          result = typeof(Double?);
          break;

        case TypeCode.Int16:
          result = typeof(Int16?);
          break;

        case TypeCode.Int32:
          result = typeof(Int32?);
          break;

        case TypeCode.Int64:
          result = typeof(Int64?);
          break;

        case TypeCode.SByte:
          result = typeof(SByte?);
          break;

        case TypeCode.Single:
          result = typeof(Single?);
          break;

        case TypeCode.UInt16:
          result = typeof(UInt16?);
          break;

        case TypeCode.UInt32:
          result = typeof(UInt32?);
          break;

        case TypeCode.UInt64:
          result = typeof(UInt64?);
          break;

        case TypeCode.DateTime:
          result = typeof(DateTime?);
          break;
      }

      return result;
    }

    /// <summary>
    /// Whether a <see cref="System.Type"/> is a <see cref="System.Nullable"/> or not.
    /// </summary>
    /// <param name="type">The type to verify.</param>
    /// <returns>True if the type is a <see cref="System.Nullable"/>, otherwise false.</returns>
    public static bool IsNullable(this Type type)
    {
      // True only for a closed Nullable<T> such as int?; reference types and the open Nullable<>
      // definition count as non-nullable here.
      return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
    }
  }
}
