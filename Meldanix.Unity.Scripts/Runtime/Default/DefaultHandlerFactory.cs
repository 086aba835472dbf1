/*
 * Loads script handler types and turns them into bound Handler objects. GetHandlerType maps the
 * runtime's load failures to script-specific exceptions. CreateHandler constructs the type with
 * its parameterless constructor, checks that the object is an IUnityEvent and binds it to a new
 * Handler. Each step disposes what it created if a later step throws, then rethrows.
 */
using System;
using System.IO;
using System.Reflection;
using Meldanix.Unity.Scripts.Runtime.Default;
using Meldanix.Unity.Scripts.Utilities;

namespace Meldanix.Unity.Scripts.Runtime.Default
{
    internal class DefaultHandlerFactory
    {
        public Type GetHandlerType(AssemblyName assemblyName, String name)
        {
            try
            {
                // Passing true makes a missing type throw TypeLoadException instead of returning
                // null, which the last catch turns into UnknownHandlerException.
                return Assembly.Load(assemblyName).GetType(name, true);
            }
            catch (FileNotFoundException fileNotFoundException)
            {
                // A missing assembly file becomes UnknownScriptAssemblyException, while a file
                // that exists but fails to load becomes UnknownScriptReferenceAssemblyException
                // below.
                throw new UnknownScriptAssemblyException(assemblyName, fileNotFoundException);
            }
            catch (FileLoadException fileLoadException)
            {
                throw new UnknownScriptReferenceAssemblyException(assemblyName, fileLoadException);
            }
            catch (BadImageFormatException badImageFormatException)
            {
                throw new InvalidScriptAssemblyException(assemblyName, badImageFormatException);
            }
            catch (TypeLoadException typeLoadException)
            {
                throw new UnknownHandlerException(assemblyName, name, typeLoadException);
            }
        }

        public Handler CreateHandler(Type type)
        {
            TraceLogWriter.Write("Creating handler with type '{0}'", type.FullName);

            IUnityEvent unityEvent = null;
            try
            {
                unityEvent = CreateUnityEvent(type);
                return CreateHandler(unityEvent);
            }
            catch
            {
                // If binding fails, the event object created above is disposed before the
                // exception continues.
                DisposeUtility.MaybeDispose(unityEvent);
                throw;
            }
        }

        private static Handler CreateHandler(IUnityEvent unityEvent)
        {
            Handler handler = new Handler();
            try
            {
                handler.BindEvent(unityEvent);
                return handler;
            }
            catch
            {
                handler.Dispose();
                throw;
            }
        }

        private static IUnityEvent CreateUnityEvent(Type type)
        {
            Object eventObject = null;
            try
            {
                eventObject = ConstructUnityEventObject(type);
                return ConvertToUnityEvent(eventObject);
            }
            catch
            {
                DisposeUtility.MaybeDispose(eventObject);
                throw;
            }
        }

        private static Object ConstructUnityEventObject(Type type)
        {
            Object eventObject = null;
            try
            {
                // Needs a parameterless constructor; exceptions thrown inside the constructor
                // arrive wrapped in TargetInvocationException.
                eventObject = Activator.CreateInstance(type);
                return eventObject;
            }
            catch (TargetInvocationException targetInvocationException)
            {
                // The constructor's own exception is logged and wrapped, falling back to the
                // wrapper itself when it has no inner exception.
                Exception innerException = targetInvocationException.InnerException ?? targetInvocationException;
                UnityApiLogWriter.Write("Failed to construct Unity Script handler '{0}'.", type.FullName);
                UnityApiLogWriter.Write(innerException);
                UnhandledEventException unhandledEventException = UnhandledExceptionFactory.CreateEventException(innerException);
                throw new FailedEventConstructorException(type.FullName, unhandledEventException);
            }
            catch
            {
                DisposeUtility.MaybeDispose(eventObject);
                throw;
            }
        }
        
        private static IUnityEvent ConvertToUnityEvent(Object eventObject)
        {
            IUnityEvent unityEvent = eventObject as IUnityEvent;
            // An object of the wrong type is rejected with its type name, and CreateUnityEvent
            // then disposes it.
            if (!(eventObject is IUnityEvent))
            {
                throw new InvalidHandlerException(eventObject.GetType().FullName);
            }
            return unityEvent;
        }
    }
}
