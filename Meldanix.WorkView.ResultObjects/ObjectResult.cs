using System;

namespace Meldanix.WorkView.ResultObjects
{
    /// <summary>
    /// The return object of integration module directly and indirectly using methods that acts upon objects.
    /// </summary>
    public class ObjectResult : IObjectResult
    {
        /// <summary>
        /// These backing fields are read only while no object is attached. An attached object's own
        /// ID and Class take precedence.
        /// </summary>
        private long _objectId;
        private IClass _class;

        /// <summary>
        /// Constructor for Object with just objectId and Class.
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="wvClass"></param>
        /// <param name="errorMessage"></param>
        protected ObjectResult(long objectId, IClass wvClass, string errorMessage)
        {
            Class = wvClass;
            ObjectId = objectId;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Constructor for Object. Will set ObjectId and Class.
        /// </summary>
        /// <param name="wvObject"></param>
        /// <param name="errorMessage"></param>
        protected ObjectResult(IObject wvObject, string errorMessage)
        {
            Object = wvObject;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// The ID of the object.
        /// </summary>
        public long ObjectId
        {
            get
            {
                return Object != null ? Object.ID : _objectId;
            }

            private set
            {
                _objectId = value;
            }
        }

        /// <summary>
        /// The class the object is associated with.
        /// </summary>
        public IClass Class
        {
            get
            {
                return Object != null ? Object.Class : _class;
            }
            private set
            {
                _class = value;
            }
        }

        /// <summary>
        /// Returns the object that was provided upon creation or retrieved via the objectId and class provided at creation.
        /// </summary>
        /// <returns>The object.</returns>
        public IObject GetObject(ISession session)
        {
            // Loads the object once, by class and id, when only an id was given, and caches it. An
            // id of zero returns null without a lookup. Class must not be null at this point,
            // because Class.ID is read.
            if (Object == null && ObjectId != 0)
                Object = Common.Core.ServiceProvider.GetRequiredService<Providers.IObjectProvider>().GetObject(session, Class.ID, ObjectId);

            return this.Object;
        }

        /// <summary>
        /// Sets the object. This is used rather than setting in the constructor because many APIs
        /// do not actually return an Object, and we also want to default the GetObject method to
        /// using the ObjectId provided in the constructor.
        /// </summary>
        protected IObject Object { get; private set; }

        /// <summary>
        /// Error Messages for the particular action.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
