/*
 * Wraps a stored style row, exposing its ID, view item, name and value as read/write properties
 * over the underlying data object, and computes a CSS-ready ResolvedValue. ResolvedValue is worked
 * out once, under a lock, and then cached for the life of the object.
 */
using System;
using FenteLor;
using Meldanix.WorkView.Solutions;

namespace Meldanix.WorkView.Core.Solutions
{
    internal class Style : BasicDataObjectContainer<rmstyle>, IV2Style
    {
        /// <summary>
        /// Cached result of ResolvedValue; volatile so a thread that sees it non-null at the first
        /// unlocked check also sees the finished string.
        /// </summary>
        private volatile string _resolvedValue;
        private readonly object _synclock = new object();
        
        public Style(string dataSourceName, rmstyle style) : base(style) => DataSourceName = dataSourceName;

        public string DataSourceName { get; private set; }

        public virtual long ID
        {
            get => DataObject.styleid;
            set => DataObject.styleid = value;
        }

        public virtual long ViewItemID
        {
            get => DataObject.viewitemid;
            set => DataObject.viewitemid = value;
        }

        public virtual string Name
        {
            get => DataObject.rmname;
            set => DataObject.rmname = value;
        }

        public virtual string Value
        {
            get => DataObject.value;
            set => DataObject.value = value;
        }

        public string ResolvedValue
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once a value exists, the
                // inner one stops two threads from computing it twice. Because the result is
                // cached, later changes to Name or Value do not change ResolvedValue.
                if(_resolvedValue == null)
                {
                    lock(_synclock)
                    {
                        if (_resolvedValue == null)
                        {
                            string value = Value;
                            switch(Name)
                            {
                                //Special handling for height, assume its a pixel height if integer
                                case (StyleContants.HEIGHT):
                                    // A plain integer gains a px suffix, so "40" becomes "40px",
                                    // while "50%", "40px", "auto" and empty values stay as they
                                    // are. The suffix check is case-sensitive, so "40PX" fails to
                                    // parse and stays unchanged.
                                    if(!String.IsNullOrEmpty(value) && !value.EndsWith("%") && !value.EndsWith("px"))
                                    {
                                        long valueLong = 0L;
                                        if(long.TryParse(value, out valueLong))
                                        {
                                            value = string.Format("{0}px", valueLong);
                                        }
                                    }
                                    break;
                                case (StyleContants.WIDTH):
                                    if (!String.IsNullOrEmpty(value) && !value.EndsWith("%") && !value.EndsWith("px"))
                                    {
                                        long valueLong = 0L;
                                        if (long.TryParse(value.Trim(), out valueLong))
                                        {
                                            value = string.Format("{0}px", valueLong);
                                        }
                                    }
                                    break;
                            }
                            // Names other than height and width keep their stored value unchanged.
                            _resolvedValue = value;
                        }
                    }
                }
                return _resolvedValue;
            }
        }

        private static class StyleContants
        {
            public const string HEIGHT = "height";
            public const string WIDTH = "width";
        }
    }
}
