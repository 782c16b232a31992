// Stand-in for the WebActivatorEx package, which no registry serves here: its two attributes, and the
// start-up hook that runs each PreApplicationStartMethod of the site's assembly before the application
// starts and each ApplicationShutdownMethod when its application domain shuts down.
using System;
using System.Reflection;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace WebActivatorEx
{
    public abstract class MethodAttribute : Attribute
    {
        private readonly Type type;
        private readonly string methodName;

        protected MethodAttribute(Type type, string methodName)
        {
            this.type = type;
            this.methodName = methodName;
        }

        public void Invoke()
        {
            type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class PreApplicationStartMethodAttribute : MethodAttribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ApplicationShutdownMethodAttribute : MethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            Assembly site = typeof(ActivationManager).Assembly;
            foreach (MethodAttribute start in site.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
                start.Invoke();
            AppDomain.CurrentDomain.DomainUnload += delegate
            {
                foreach (MethodAttribute stop in site.GetCustomAttributes(typeof(ApplicationShutdownMethodAttribute), false))
                    stop.Invoke();
            };
        }
    }
}
