/*
 * Turns a fixed-value mapping into the value used during import. Choice and LargeInt types parse
 * the string as a 64-bit integer, and every other type passes the string through unchanged.
 */
using System;

namespace Meldanix.WorkView.Core
{
	/// <summary>
	///     This is an implementation of the attribute mapping resolver interface which returns the
	///     static value.
	/// </summary>
	public class AttributeValueMappingResolver : IAttributeMappingResolver
	{
		public object ResolveValue( ISession session, IAttributeMapping mapping, IImportContext context )
		{
			IAttributeValueMapping m = mapping as IAttributeValueMapping;

			object value = null;

			switch( mapping.DataType )
			{
				default:
					value = m.Value;
					break;
				case AttributeType.Boolean:
					value = m.Value;
					break;
				case AttributeType.Choice:
				case AttributeType.LargeInt:
					// For example "42" yields 42L, while "4.5", an empty string or a null Value
					// fail TryParse and give null rather than throwing.
					if( Int64.TryParse( m.Value, out Int64 i ) )
						value = i;
					else
						value = null;
					break;
				case AttributeType.Currency:
				case AttributeType.Date:
				case AttributeType.Decimal:
				case AttributeType.Document:
				case AttributeType.Float:
				case AttributeType.MultiChoice:
				case AttributeType.Note:
				case AttributeType.Object:
				case AttributeType.Time:
				case AttributeType.User:
					value = m.Value;
					break;
			}

			return value;
		}
	}
}
