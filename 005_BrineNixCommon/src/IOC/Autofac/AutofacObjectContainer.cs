/*
 * Puts an Autofac container behind IObjectContainer, so callers register and resolve services
 * without using Autofac directly. The container is built once in the constructor. Each Register
 * overload collects its registrations in a new ContainerBuilder and merges them into the existing
 * container with Update, so registrations can still be added after construction. Lifetimes come
 * from LifeScope through SetLifeScope, and Resolve calls go straight to the container.
 */
using System;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Builder;
using BrineNix.Common.Components;
using BrineNix.Common.Utilities;

namespace BrineNix.Common.IOC.Autofac
{
    public class AutofacObjectContainer : IObjectContainer
    {
        /// <summary>
        /// Assigned only in the constructor and changed in place by every Register call.
        /// </summary>
        private IContainer _container;

        public AutofacObjectContainer(ContainerBuilder builder = null)
        {
            if (builder == null)
                builder = new ContainerBuilder();

            // Registrations already on a caller's builder exist from the start; later ones arrive
            // through Update.
            _container = builder.Build();
        }

        public IContainer Container
        {
            get
            {
                return _container;
            }
        }

        public void Register(params Assembly[] assemblys)
        {
            var builder = new ContainerBuilder();
            // Every type in the assemblies is exposed under all the interfaces it implements, with
            // the default per-resolve lifetime.
            builder.RegisterAssemblyTypes(assemblys).AsImplementedInterfaces();
            builder.Update(_container);
        }

        public void Register(Func<Type, bool> predicate, params Assembly[] assemblys)
        {
            Register(LifeScope.Transient, predicate, assemblys);
        }


        public void Register(Type serviceType, LifeScope lifeScope = LifeScope.Singeleton)
        {
            var builder = new ContainerBuilder();
            // AsSelf makes the type resolvable only as its own concrete type, not through its
            // interfaces.
            builder.RegisterType(serviceType).AsSelf().SetLifeScope(lifeScope);
            builder.Update(_container);
        }



        public void Register(LifeScope lifeScope, Func<Type, bool> predicate, params Assembly[] assemblys)
        {
            var builder = new ContainerBuilder();
            var registerModel = builder.RegisterAssemblyTypes(assemblys);
            // A null predicate skips the filter, so every type found in the assemblies is
            // registered.
            if (predicate != null)
                registerModel = registerModel.Where(predicate);

            registerModel.AsImplementedInterfaces().SetLifeScope(lifeScope);
            builder.Update(_container);
        }


        public void Register(Type interfaceType, Type implementType, LifeScope lifeScope = LifeScope.Singeleton)
        {
            var builder = new ContainerBuilder();
            builder.RegisterType(implementType).As(interfaceType).SetLifeScope(lifeScope);

            builder.Update(_container);
        }

        public void Register<TService>(LifeScope lifeScope = LifeScope.Singeleton)
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<TService>().SetLifeScope(lifeScope);
            builder.Update(_container);
        }





        public void Register<TInterface>(object instance, string serviceName)
        {
            Ensure.NotNull(instance, "The injected object cannot be empty");

            var builder = new ContainerBuilder();
            if (string.IsNullOrWhiteSpace(serviceName))
            {
                // Each resolve returns this same object.
                builder.RegisterInstance(instance).As<TInterface>().SingleInstance();
            }
            else
            {
                // The name is keyed to the object's runtime type, not TInterface, so a named
                // lookup must ask for that concrete type.
                builder.RegisterInstance(instance).As<TInterface>().Named(serviceName, instance.GetType()).SingleInstance();
            }
            builder.Update(_container);
        }

        public void Register<TInterface, TImplement>(LifeScope lifeScope = LifeScope.Singeleton)
            where TImplement : TInterface
        {
            var builder = new ContainerBuilder();
            builder.RegisterType<TImplement>().As<TInterface>().SetLifeScope(lifeScope);
            builder.Update(_container);
        }


        public object Resolve(Type instanceType)
        {
            // Autofac throws if the type has no registration.
            return _container.Resolve(instanceType);
        }

        public TObject Resolve<TObject>()
        {
            return _container.Resolve<TObject>();
        }


        /// <summary>
        /// Does nothing: the object is neither disposed nor tracked here.
        /// </summary>
        public void Release(object obj)
        { }
    }
}
