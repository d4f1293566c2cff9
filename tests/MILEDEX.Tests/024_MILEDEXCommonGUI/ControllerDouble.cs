// Test double for the core's IViewController (009 ViewFacade): answers the calls a test names,
// every other call with an empty value, and records the calls made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using MILEDEX.ViewLibrary.Interfaces;

namespace MILEDEX.Tests.CommonGUI
{
    /// <summary>
    /// As a RealProxy over IViewController, every interface call arrives in Invoke as a message, so
    /// no interface method has to be written out.
    /// </summary>
    public class ControllerDouble : RealProxy
    {
        /// <summary>
        /// Keyed by method name alone, so overloads share one answer; the function gets the call's
        /// arguments, with out parameters already set to empty values.
        /// </summary>
        public readonly Dictionary<string, Func<object[], object>> Answers = new Dictionary<string, Func<object[], object>>();
        public readonly List<string> Calls = new List<string>();

        public ControllerDouble() : base(typeof(IViewController)) { }

        public IViewController Controller { get { return (IViewController)GetTransparentProxy(); } }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            MethodInfo method = (MethodInfo)call.MethodBase;
            // Each record is the method name with its arguments joined by commas, for example
            // Recalibrate(Glucose).
            lock (Calls) Calls.Add(method.Name + "(" + string.Join(",", call.Args) + ")");
            object[] args = call.Args;
            ParameterInfo[] ps = method.GetParameters();
            for (int i = 0; i < ps.Length; i++)
                if (ps[i].IsOut) args[i] = Empty(ps[i].ParameterType.GetElementType());
            Func<object[], object> answer;
            object result = Answers.TryGetValue(method.Name, out answer) ? answer(args) : Empty(method.ReturnType);
            // The args array is returned as the out arguments, so an answer function can set an
            // out value by writing into its args.
            return new ReturnMessage(result, args, args.Length, call.LogicalCallContext, call);
        }

        private static object Empty(Type t)
        {
            if (t == typeof(void)) return null;
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            // Value types get their default (0, false); classes with a parameterless constructor
            // get a new, empty instance instead of null.
            if (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null) return Activator.CreateInstance(t);
            return null;
        }
    }
}
