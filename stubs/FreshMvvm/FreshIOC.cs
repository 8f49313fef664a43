// Stand-in for FreshMvvm: a small container that builds classes through their constructors.
using System;
using System.Collections.Generic;
using System.Linq;

namespace FreshMvvm
{
    public interface IRegisterOptions
    {
        IRegisterOptions AsSingleton();
    }

    public class FreshIOC
    {
        readonly Dictionary<(Type, string), Func<object>> factories = new Dictionary<(Type, string), Func<object>>();

        public static FreshIOC Container { get; } = new FreshIOC();

        /// <summary>
        /// Without AsSingleton, each resolve builds a new instance in this stub. TinyIoC, which
        /// FreshMvvm uses, keeps one instance by default when TInterface is an interface or an
        /// abstract class.
        /// </summary>
        public IRegisterOptions Register<TInterface, TImplementation>() where TImplementation : TInterface
        {
            var registration = new Registration(this, typeof(TImplementation));
            lock (factories)
            {
                factories[(typeof(TInterface), "")] = registration.Create;
            }
            return registration;
        }

        public void Register<T>(T instance)
        {
            Register(instance, "");
        }

        public void Register<T>(T instance, string name)
        {
            lock (factories)
            {
                factories[(typeof(T), name)] = () => instance;
            }
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T), "");
        }

        public T Resolve<T>(string name)
        {
            return (T)Resolve(typeof(T), name);
        }

        /// <summary>
        /// A registered type or instance, else a concrete class built with the constructor whose
        /// parameters can all be resolved, the longest first.
        /// </summary>
        public object Resolve(Type type, string name = "")
        {
            Func<object> factory;
            lock (factories)
            {
                factories.TryGetValue((type, name), out factory);
            }
            if (factory != null)
            {
                return factory();
            }
            if (name != "" || type.IsAbstract || type.IsInterface)
            {
                throw new InvalidOperationException($"Nothing is registered for {type.FullName} {name}");
            }
            return Build(type);
        }

        object Build(Type type)
        {
            foreach (var ctor in type.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var parameters = ctor.GetParameters();
                if (parameters.All(p => CanResolve(p.ParameterType)))
                {
                    return ctor.Invoke(parameters.Select(p => Resolve(p.ParameterType)).ToArray());
                }
            }
            throw new InvalidOperationException($"No constructor of {type.FullName} can be resolved");
        }

        bool CanResolve(Type type)
        {
            lock (factories)
            {
                return factories.ContainsKey((type, "")) || (!type.IsAbstract && !type.IsInterface && !type.IsPrimitive && type != typeof(string));
            }
        }

        class Registration : IRegisterOptions
        {
            readonly FreshIOC container;
            readonly Type type;
            readonly object gate = new object();
            bool singleton;
            object instance;

            public Registration(FreshIOC container, Type type)
            {
                this.container = container;
                this.type = type;
            }

            public IRegisterOptions AsSingleton()
            {
                singleton = true;
                return this;
            }

            public object Create()
            {
                if (!singleton)
                {
                    return container.Build(type);
                }
                lock (gate)
                {
                    return instance ?? (instance = container.Build(type));
                }
            }
        }
    }
}
