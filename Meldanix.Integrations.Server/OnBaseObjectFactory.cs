using System;
using Meldanix.Core;

namespace Meldanix.Integrations.Server
{
    /// <summary>
    /// Provides a central source for identifying supported objects and the proper factory to use for providing those objects.
    /// </summary>
    public class OnBaseObjectFactory
    {
        /// <summary>
        /// Primary factory method; given an <see cref="EISCategory"/> type, this method resolves the proper 
        /// inherited type of <see cref="IOnBaseObjectFactory"/> for returning the an <see cref="IOnBaseObject"/>.
        /// </summary>
        /// <param name="objectType"><c>enum EISCategory</c> that indicates the supported object type.</param>
        /// <returns><paramref name="objectType"/> of type <see cref="IOnBaseObjectFactory"/></returns>
        /// <exception cref="NotSupportedException">Thrown if <paramref name="objectType"/> is not a supported option in the <c>enum EISCategory</c>.</exception>
        public static IOnBaseObjectFactory GetOnBaseObjectFactory(EISCategory objectType)
        {
            // Each supported category gets a new, stateless factory on every call.
            IOnBaseObjectFactory objFactory = null;

            switch (objectType)
            {
                case EISCategory.Document:
                    objFactory = new DocumentObjectFactory();
                    break;
                case EISCategory.EForm:
                    objFactory = new EFormObjectFactory();
                    break;
                case EISCategory.UnityForm:
                    objFactory = new UnityFormObjectFactory();
                    break;
                case EISCategory.WorkView:
                    objFactory = new WorkViewObjectFactory();
                    break;
                // Any other category throws here, including categories added to EISCategory later.
                // A new category needs a case both here and in GetOnBaseType.
                default:
                    throw new NotSupportedException(
                        string.Format("The object type is not supported for serialization: {0}", objectType));
            }

            return objFactory;
        }

        /// <summary>
        /// Given <paramref name="messagingType"/>, returns the proper inherited <see cref="IOnBaseType"/>
        /// for the object type of its operation.
        /// </summary>
        /// <param name="session">OnBase <see cref="Session"/> object</param>
        /// <param name="messagingType">Supported <see cref="IMessageGeneratorType"/> to retrieve a corresponding <see cref="IOnBaseType"/> for.</param>
        /// <returns><see cref="IOnBaseType"/> for <paramref name="messagingType"/>.</returns>
        public static IOnBaseType GetOnBaseType(Session session, IMessageGeneratorType messagingType)
        {
            IOnBaseType baseType = null;
            switch (messagingType.Operation.ObjectType)
            {
                case EISCategory.Document:
                    baseType = new OnBaseDocumentType(session, messagingType);
                    break;
                case EISCategory.EForm:
                    baseType = new OnBaseEFormType(session, messagingType);
                    break;
                case EISCategory.UnityForm:
                    baseType = new OnBaseUnityFormType(session, messagingType);
                    break;
                case EISCategory.WorkView:
                    baseType = new OnBaseWorkviewType(session, messagingType);
                    break;
                default:
                    // This message names schema generation, while the one in
                    // GetOnBaseObjectFactory names serialization. This tells apart which path met
                    // the unsupported type.
                    throw new NotSupportedException(
                        string.Format("The object type is not supported for schema generation: {0}", messagingType.Operation.ObjectType.ToString()));
            }

            return baseType;
        }
    }
}
