/*
 * Wraps one rmcomponentstyles row as an IComponentStyle tied to a data source name, with each
 * property reading and writing a row field directly. The name and value setters reject strings
 * longer than their limits and pass null and empty strings through unchanged.
 */
using Schema = FenteLor;
using System;
using WorkView = Meldanix.WorkView;

namespace Meldanix.WorkView.Core.Solutions
{
    internal class ComponentStyle : BasicDataObjectContainer<Schema.rmcomponentstyles>, WorkView.Solutions.IComponentStyle
    {
        /// <summary>
        /// Both limits are public static and writable, so a change applies to the setters of every
        /// instance.
        /// </summary>
        public static int MaxNameLength = 255;
        public static int MaxValueLength = 255;

        internal ComponentStyle(string dataSourceName, Schema.rmcomponentstyles dataObject)
            : base(dataObject)
        {
            // The data source name goes through the guard before it is stored, and it cannot be
            // changed from outside afterwards.
            Common.Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DataSourceName = dataSourceName;
        }

        public string DataSourceName { get; private set; }

        public long ID 
        {
            get
            {
               return this.DataObject.rmcomponentstyleid;
            }
            set
            {
                this.DataObject.rmcomponentstyleid = value;
            }
        }

        public long ComponentID
        {
            get
            {
                return this.DataObject.rmcomponentid;
            }
            set
            {
                this.DataObject.rmcomponentid = value;
            }
        }

        public string Name 
        {
            get
            {
                return this.DataObject.rmname;
            }
            set
            {
                // The length check is skipped for null and empty values; with the limit at 255, a
                // 255-character name is stored, while a 256-character one throws a plain Exception
                // and nothing is written.
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Length > MaxNameLength)
                    {
                        throw new Exception(string.Format("Component Style Keys cannot exceed {0}", MaxNameLength));
                    }
                }

                this.DataObject.rmname = value;
            }
        }

        public string Value
        {
            get
            {
                return this.DataObject.value;
            }
            set
            {
                // Same rule as Name, checked against MaxValueLength, so an over-long value leaves
                // the row's value field unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Length > MaxValueLength)
                    {
                        throw new Exception(string.Format("Component Style Values cannot exceed {0}", MaxValueLength));
                    }
                }

                this.DataObject.value = value;
            }
        }

    }
}
