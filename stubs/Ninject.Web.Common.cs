// Stand-in for Ninject.Web.Common (and its MVC wiring), which no registry serves here: the members that
// App_Start/NinjectWebCommon calls. The kernel itself is the real Ninject package.
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Ninject.Activation.Caching;

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel
        {
            get { return kernel; }
        }

        public void Initialize(Func<IKernel> createKernelCallback)
        {
            kernel = createKernelCallback();
            DependencyResolver.SetResolver(t => kernel.TryGet(t), t => kernel.GetAll(t));
        }

        public void ShutDown()
        {
            kernel.Dispose();
            kernel = null;
        }
    }

    // Releases, at the end of each request, what the kernel scoped to that request.
    public sealed class OnePerRequestHttpModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.EndRequest += (sender, e) => new Bootstrapper().Kernel.Components.Get<ICache>().Clear(HttpContext.Current);
        }

        public void Dispose() { }
    }

    // Initialises every IHttpModule bound in the kernel.
    public sealed class NinjectHttpModule : IHttpModule
    {
        private IHttpModule[] modules = new IHttpModule[0];

        public void Init(HttpApplication context)
        {
            modules = new Bootstrapper().Kernel.GetAll<IHttpModule>().ToArray();
            foreach (IHttpModule module in modules)
                module.Init(context);
        }

        public void Dispose()
        {
            foreach (IHttpModule module in modules)
                module.Dispose();
        }
    }

    // Injects the kernel's bindings into the HttpApplication.
    public sealed class HttpApplicationInitializationHttpModule : IHttpModule
    {
        private readonly Func<IKernel> lazyKernel;

        public HttpApplicationInitializationHttpModule(Func<IKernel> lazyKernel)
        {
            this.lazyKernel = lazyKernel;
        }

        public void Init(HttpApplication context)
        {
            lazyKernel().Inject(context);
        }

        public void Dispose() { }
    }
}
