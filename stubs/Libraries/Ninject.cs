// Stand-in for Ninject (not served here): a small working kernel with the members this project calls -
// modules, Bind/To/ToConstant/InSingletonScope, Get, Inject, constructor and [Inject] property injection,
// and concrete classes built without a binding (Ninject's implicit self-binding).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Modules;

namespace Ninject
{
    public class NinjectSettings
    {
        public bool InjectNonPublic { get; set; }
        public bool InjectParentPrivateProperties { get; set; }
        public bool LoadExtensions { get; set; } = true;
    }

    public class InjectAttribute : Attribute
    {
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message) : base(message)
        {
        }
    }

    public interface IKernel
    {
        BindingToSyntax<T> Bind<T>();
        T Get<T>(string name = null);
        void Inject(object instance);
    }

    public class Binding
    {
        internal Type Target;
        internal object Constant;
        internal bool Singleton;
        internal object Instance;
    }

    public class BindingToSyntax<T>
    {
        readonly Binding binding;

        internal BindingToSyntax(Binding binding)
        {
            this.binding = binding;
        }

        public BindingInSyntax To<TImplementation>() where TImplementation : T
        {
            binding.Target = typeof(TImplementation);
            return new BindingInSyntax(binding);
        }

        public BindingInSyntax ToConstant(T value)
        {
            binding.Constant = value;
            return new BindingInSyntax(binding);
        }
    }

    public class BindingInSyntax
    {
        readonly Binding binding;

        internal BindingInSyntax(Binding binding)
        {
            this.binding = binding;
        }

        public void InSingletonScope()
        {
            binding.Singleton = true;
        }
    }

    public class StandardKernel : IKernel
    {
        readonly Dictionary<Type, Binding> bindings = new Dictionary<Type, Binding>();
        readonly NinjectSettings settings;

        public StandardKernel(NinjectSettings settings, params INinjectModule[] modules)
        {
            this.settings = settings;
            foreach (var module in modules)
                module.OnLoad(this);
        }

        public BindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding { Target = typeof(T) };
            // A second Bind of the same type replaces the first here, whereas Ninject keeps both
            // and its Get then fails with more than one matching binding.
            lock (bindings)
                bindings[typeof(T)] = binding;
            return new BindingToSyntax<T>(binding);
        }

        /// <summary>
        /// The name is ignored in this stub, unlike Ninject, which uses only a binding given that
        /// name.
        /// </summary>
        public T Get<T>(string name = null) => (T)Resolve(typeof(T));

        object Resolve(Type type)
        {
            Binding binding;
            lock (bindings)
                bindings.TryGetValue(type, out binding);
            if (binding == null)
            {
                if (!IsSelfBindable(type))
                    throw new ActivationException($"Error activating {type.Name}: no matching bindings are available, and the type is not self-bindable.");
                return Create(type);
            }
            if (binding.Constant != null)
                return binding.Constant;
            if (!binding.Singleton)
                return Create(binding.Target);
            lock (binding)
                return binding.Instance ??= Create(binding.Target);
        }

        static bool IsSelfBindable(Type type) =>
            !type.IsInterface && !type.IsAbstract && !type.IsPrimitive && type != typeof(string) && !type.ContainsGenericParameters;

        bool CanResolve(Type type)
        {
            lock (bindings)
                return bindings.ContainsKey(type) || IsSelfBindable(type);
        }

        BindingFlags MemberFlags => BindingFlags.Instance | BindingFlags.Public | (settings.InjectNonPublic ? BindingFlags.NonPublic : 0);

        object Create(Type type)
        {
            // as Ninject: the constructor with the most parameters the kernel can resolve
            var constructor = type.GetConstructors(MemberFlags)
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => CanResolve(p.ParameterType)))
                ?? throw new ActivationException($"Error activating {type.Name}: no constructor can be resolved.");
            // There is no cycle check here, so a constructor cycle recurses until the stack
            // overflows, whereas Ninject throws an ActivationException naming the cycle.
            var instance = constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
            Inject(instance);
            return instance;
        }

        public void Inject(object instance)
        {
            // Without InjectParentPrivateProperties, this stub injects only properties declared on
            // the instance's own type, while Ninject also fills inherited public [Inject]
            // properties and calls [Inject] methods.
            for (var type = instance.GetType(); type != null; type = settings.InjectParentPrivateProperties ? type.BaseType : null)
            {
                foreach (var property in type.GetProperties(MemberFlags | BindingFlags.DeclaredOnly))
                {
                    if (property.IsDefined(typeof(InjectAttribute), true) && property.CanWrite)
                        property.SetValue(instance, Resolve(property.PropertyType));
                }
            }
        }
    }
}

namespace Ninject.Modules
{
    public interface INinjectModule
    {
        void OnLoad(IKernel kernel);
    }

    public abstract class NinjectModule : INinjectModule
    {
        public IKernel Kernel { get; private set; }

        public void OnLoad(IKernel kernel)
        {
            Kernel = kernel;
            Load();
        }

        public abstract void Load();

        protected BindingToSyntax<T> Bind<T>() => Kernel.Bind<T>();
    }
}
