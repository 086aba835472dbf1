/*
 * Wraps one stored lifecycle shape row. It turns the integer position and size into values with
 * two implied decimals and resolves the shape's style lazily from the data source's style list.
 * The static lookup returns the cached shape list for a lifecycle, or a new empty list when the
 * cache holds none, so callers never get null.
 */
using Schema = FenteLor;
using System;

using FenteLor;
using Meldanix.Core;
using Meldanix.Workflow.Providers;

using Meldanix.Common.Core;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Internal;

namespace Meldanix.Workflow.Core
{
    public class LifeCycleShape : WFCoreDataObjectContainer<Schema.lifecycleshape>, ILifeCycleShape
    {
        public LifeCycleShape(string dataSourceName, Schema.lifecycleshape dbShape)
            : base(dataSourceName, dbShape)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(dbShape);
            // The style is found by stylenum on the first read of GraphicalStyle and then kept;
            // the result is cast to the concrete GraphicalStyle type.
            _graphicalStyle = new Lazy<GraphicalStyle>(() => (GraphicalStyle)GraphicalStyle.GetGraphicalStyles(DataSourceName).Find(dataObject.stylenum));
        }

        #region public properties

        public long ID
        {
            get { return dataObject.lcshapenum; }
        }
        public long LifeCycleID
        {
            // The lifecycle ID is stored in the row's scope column.
            get { return dataObject.scope; }
        }

        #endregion
        internal long ShapeType 
        {
            get { return dataObject.shapetype; }
        }
        /// <summary>
        /// Stored values are hundredths, so an xpos of 1250 gives X = 12.5. Y, Width and Height use
        /// the same scale.
        /// </summary>
        internal double X
        {
            get { return dataObject.xpos / 100.0; }
        }
        internal double Y
        {
            get { return dataObject.ypos / 100.0; }
        }
        internal double Width
        {
            get { return dataObject.width / 100.0; }
        }
        internal double Height
        {
            get { return dataObject.height / 100.0; }
        }
        internal string Caption
        {
            get { return dataObject.caption; }
        }
        internal long ZIndex
        {
            get { return dataObject.zindex; }
        }
        internal long Angle
        {
            get { return dataObject.lcshapeangle ; }
        }

        internal GraphicalStyle GraphicalStyle { get { return _graphicalStyle.Value; } }

        readonly Lazy<GraphicalStyle> _graphicalStyle;

        public static ICoreObjectList<ILifeCycleShape> GetLifeCycleShapes(string dataSourceName, long lifeCycleID)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(lifeCycleID);

            // The cache is resolved from the service provider on every call instead of being
            // injected.
            IDataSourceCache cache = ServiceProvider.GetRequiredService<IDataSourceCache>();

            ICoreObjectList<ILifeCycleShape> lifeCycleShapeList;
            if (cache.GetLifeCycleShapes(dataSourceName).TryGetValue(lifeCycleID, out lifeCycleShapeList))
            {
                return lifeCycleShapeList;
            }

            return new CoreObjectList<ILifeCycleShape>();
        }
    }
}
