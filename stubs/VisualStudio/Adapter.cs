// Part of the stand-in for Visual Studio (see Program.cs).
//
// Hands the add-in Visual Studio's real interop interfaces: a DispatchProxy answers each interface
// call from the member of the same name on a plain stand-in class, so only what the add-in calls
// is written. A result that the interface declares as another interface is wrapped in turn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace VisualStudio
{
    public class Adapter : DispatchProxy
    {
        private static readonly ConditionalWeakTable<object, Dictionary<Type, object>> Proxies = new ConditionalWeakTable<object, Dictionary<Type, object>>();

        private static readonly MethodInfo CreateMethod = typeof(DispatchProxy).GetMethod("Create");

        private object _target;

        private Type _interface;

        /// <summary>
        /// The one proxy of the given interface over the target, so that the add-in sees the same
        /// object each time it asks.
        /// </summary>
        public static T For<T>(object target)
        {
            return (T)For(typeof(T), target);
        }

        public static object For(Type interfaceType, object target)
        {
            if (target == null)
                return null;
            var proxies = Proxies.GetOrCreateValue(target);
            object proxy;
            if (!proxies.TryGetValue(interfaceType, out proxy))
            {
                proxy = CreateMethod.MakeGenericMethod(interfaceType, typeof(Adapter)).Invoke(null, null);
                ((Adapter)proxy)._target = target;
                ((Adapter)proxy)._interface = interfaceType;
                proxies[interfaceType] = proxy;
            }
            return proxy;
        }

        protected override object Invoke(MethodInfo method, object[] args)
        {
            var implementation = _target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == method.Name && m.GetParameters().Length == args.Length);
            if (implementation == null)
                throw new NotImplementedException(string.Format("The Visual Studio stand-in has no {0}.{1}", _interface.Name, method.Name));
            try
            {
                object result = implementation.Invoke(_target, args);
                if (result == null || method.ReturnType.IsInstanceOfType(result) || !method.ReturnType.IsInterface)
                    return result;
                return For(method.ReturnType, result);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
