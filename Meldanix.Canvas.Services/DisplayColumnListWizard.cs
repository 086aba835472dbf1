using System;
using Meldanix.Common.Canvas;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Types.Serialization;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Builds a list's display columns together with the serializer that writes each item's values
    /// under the columns' names (and any extra values the client reads beside them). Each column
    /// method starts a column; the As/With members set options of the column last started.
    /// </summary>
    public class DisplayColumnListWizard<T>
    {
        private readonly DisplayColumnList _displayColumns = new DisplayColumnList();
        private IAddPropertyOrValue<T> _builder = ElementSerializerFactory.BuildSerializer<T>();
        private DisplayColumn _column;
        private ElementSerializer<T> _serializer;

        private DisplayColumnListWizard()
        {
        }

        public static DisplayColumnListWizard<T> BuildDisplayColumnList()
        {
            return new DisplayColumnListWizard<T>();
        }

        /// <summary>The columns built, once <see cref="Create"/> has run.</summary>
        public DisplayColumnList DisplayColumns
        {
            get { return _displayColumns; }
        }

        /// <summary>The serializer built by <see cref="Create"/>.</summary>
        public ElementSerializer<T> Serializer
        {
            get { return _serializer; }
        }

        /// <summary>A column headed by the localized string of the resource key.</summary>
        public DisplayColumnListWizard<T> AddDisplayColumn(string name, string resourceKey, long width)
        {
            return addColumn(new DisplayColumn(name, Strings.GetString(resourceKey), width) { ResourceKey = resourceKey });
        }

        /// <summary>A column whose values are resource keys that the client localizes.</summary>
        public DisplayColumnListWizard<T> AddResourceColumn(string name, string resourceKey, long width)
        {
            return addColumn(new DisplayColumn(name, Strings.GetString(resourceKey), width) { ResourceKey = resourceKey, IsResource = true });
        }

        public DisplayColumnListWizard<T> AddIconColumn(string name, string resourceKey, long width)
        {
            return addColumn(new DisplayColumn(name, Strings.GetString(resourceKey), width, isIcon: true) { ResourceKey = resourceKey });
        }

        public DisplayColumnListWizard<T> AddDateColumn(string name, string resourceKey, long width)
        {
            return addColumn(new DisplayColumn(name, Strings.GetString(resourceKey), width, isDate: true) { ResourceKey = resourceKey });
        }

        public DisplayColumnListWizard<T> AsInvisible
        {
            get { _column.IsVisible = false; return this; }
        }

        public DisplayColumnListWizard<T> AsScrollTipField
        {
            get { _column.IsScrollTipField = true; return this; }
        }

        public DisplayColumnListWizard<T> AsMarkup
        {
            get { _column.IsMarkup = true; return this; }
        }

        public DisplayColumnListWizard<T> WithTextWrapping
        {
            get { _column.TextWrapping = true; return this; }
        }

        /// <summary>Writes the item's property (a dotted path) under the column's name.</summary>
        public DisplayColumnListWizard<T> AddSerializerProperty(string property, string name)
        {
            _builder = _builder.AddProperty(property).RenameTo(name);
            return this;
        }

        public DisplayColumnListWizard<T> AddSerializerValue<TValue>(string name, Func<T, TValue> value)
        {
            _builder = _builder.AddValue(name, value);
            return this;
        }

        /// <summary>A value computed from the item and the state handed to the serializer.</summary>
        public DisplayColumnListWizard<T> AddSerializerValue<TValue>(string name, Func<T, object, TValue> value)
        {
            _builder = _builder.AddValue(name, value);
            return this;
        }

        /// <summary>A property the client reads beside the columns; it has no column.</summary>
        public DisplayColumnListWizard<T> AddExtraSerializerProperty(string property, string name)
        {
            return AddSerializerProperty(property, name);
        }

        public DisplayColumnListWizard<T> AddExtraSerializerValue<TValue>(string name, Func<T, TValue> value)
        {
            return AddSerializerValue(name, value);
        }

        public DisplayColumnListWizard<T> Create()
        {
            var last = _builder as ICreateSerializer<T>;
            if (last == null)
                throw new InvalidOperationException("A display column list needs at least one serialized value.");
            _serializer = last.CreateSerializer();
            return this;
        }

        private DisplayColumnListWizard<T> addColumn(DisplayColumn column)
        {
            _column = column;
            _displayColumns.Add(column);
            return this;
        }
    }
}
