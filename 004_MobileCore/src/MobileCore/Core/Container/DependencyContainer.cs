/*
 * Static holder for a single Ninject kernel that callers resolve and inject through. Build must
 * run before Get, Inject or BindInstance, each of which throws NullReferenceException while no
 * kernel is set. Calling Build again replaces the stored kernel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ninject;

namespace MobileCore.Core.Container {
    public static class DependencyContainer {
        static IKernel _kernel;

        #region public
        public static void Build(List<IBaseContainerModule> modules) {
            // Allows injection into non-public members and parent private properties, and skips
            // automatic extension loading so only the given modules are loaded.
            var settings=new NinjectSettings {
                InjectNonPublic=true,
                InjectParentPrivateProperties=true,
                LoadExtensions=false,
            };

            Build(new StandardKernel(settings, modules.ToArray()));
        }

        public static void Build(IKernel kernel) {
            _kernel=kernel;
        }

        public static T Get<T>(string name=null) {
            if(_kernel==null)
                throw new NullReferenceException("IKernel Container is null");

            return _kernel.Get<T>(name);
        }

        public static void Inject(object obj) {
            if(_kernel==null)
                throw new NullReferenceException("IKernel Container is null");

            _kernel.Inject(obj);
        }

        public static void BindInstance<T>(T obj) {
            if(_kernel==null)
                throw new NullReferenceException("IKernel Container is null");

            // Registers a constant binding on the live kernel after it is built, so later resolves
            // of T return this same object.
            _kernel.Bind<T>().ToConstant(obj);
        }
        #endregion
    }
}
