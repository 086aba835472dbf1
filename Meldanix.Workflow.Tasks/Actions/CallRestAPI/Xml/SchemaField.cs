/*
 * Wraps one "f" element of a schema. Every property reads its attribute again on each access, with
 * no caching, so changes to the element show at once. Missing or unparsable attributes fall back
 * to fixed defaults instead of throwing.
 */
using System;
using System.Xml;

namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.Xml
{
    public class SchemaField: SchemaItemBase, ISchemaField
    {
        public SchemaField( SchemaItemBase parent, XmlElement xmlElement ):
            base( parent, xmlElement )
        {
        }

        public string Name => _xmlElement.GetAttribute( "n" );
        /// <summary>
        /// True only for the exact lowercase string "t"; values such as "T" or "true" give false.
        /// </summary>
        public bool IsArray => String.Equals( _xmlElement.GetAttribute( "ia" ), "t", StringComparison.Ordinal );
        public bool IsNullable => String.Equals( _xmlElement.GetAttribute( "in" ), "t", StringComparison.Ordinal );

        public FieldDataType DataType
            {
            get
                {
                // A missing or non-integer "dt" gives String. A parsed integer is cast without
                // checking that the enum names it.
                if( Int32.TryParse(_xmlElement.GetAttribute("dt"), out int dt) )
                    {
                    return (FieldDataType)dt;
                    }

                return FieldDataType.String;
                }
            }

        public MappingType MappingType
            {
            get
                {
                // The same parse rule applies, with None as the fallback.
                if( Int32.TryParse( _xmlElement.GetAttribute( "mt" ), out int dt ) )
                    {
                    return (MappingType)dt;
                    }

                return MappingType.None;
                }
            }

        public long KeywordTypeID
            {
            get
                {
                // A missing or non-numeric "kwtid" gives zero.
                if( Int64.TryParse( _xmlElement.GetAttribute( "kwtid" ), out long kwtid ) )
                    {
                    return kwtid;
                    }

                return 0;
                }
            }

        /// <summary>
        /// A missing attribute reads as an empty string, never null.
        /// </summary>
        public string PropertyName => _xmlElement.GetAttribute( "pn" );
        public string ConstantValue => _xmlElement.GetAttribute( "cv" );

        public override string ToString() => "Field: " + this.Name;
    }
}
