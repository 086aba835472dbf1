using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Meldanix.Workflow;

namespace Meldanix.Tests.Workflow
{
    /// <summary>
    /// In-memory stand-ins for the interfaces the workflow code is handed (sessions, queues, task
    /// lists, data access): a transparent proxy whose members answer from a function of the
    /// member's name and arguments; what it does not answer returns the type's default.
    /// </summary>
    internal static class Fakes
    {
        public static T Of<T>(Func<string, object[], object> answer = null) => (T)Of(typeof(T), answer);

        public static object Of(Type type, Func<string, object[], object> answer = null)
            => new Proxy(type, answer ?? ((name, args) => null)).GetTransparentProxy();

        public static ITaskList TaskList(long id, bool filterable) => Of<ITaskList>((name, args) =>
            name == "get_ID" ? id : name == "get_IsFilterable" ? (object)filterable : name == "get_Name" ? "List " + id : null);

        private sealed class Proxy : RealProxy
        {
            private readonly Func<string, object[], object> _answer;

            public Proxy(Type type, Func<string, object[], object> answer) : base(type)
            {
                _answer = answer;
            }

            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                object result = _answer(call.MethodName, call.InArgs);
                Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
                if (result == null && returnType.IsValueType && returnType != typeof(void))
                {
                    result = Activator.CreateInstance(returnType);
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
