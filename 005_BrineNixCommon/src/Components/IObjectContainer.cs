/*
 * Contract for registering types with a lifetime and for resolving and releasing instances.
 * Registrations come from assembly scans, optionally filtered by a type predicate, from an
 * explicit service type, from an interface-to-implementation pair, or from a named existing
 * instance. The lifetime defaults to Singeleton wherever a parameter allows it.
 */
using System;
using System.Reflection;

namespace BrineNix.Common.Components
{
    public interface IObjectContainer
    {
        void Register(params Assembly[] assemblys);

        void Register(Func<Type, bool> predicate, params Assembly[] assemblys);

        void Register(Type serviceType, LifeScope lifeScope = LifeScope.Singeleton);

        void Register(LifeScope lifeScope, Func<Type, bool> predicate, params Assembly[] assemblys);

        void Register(Type interfaceType, Type implementType, LifeScope lifeScope = LifeScope.Singeleton);

        void Register<TService>(LifeScope lifeScope = LifeScope.Singeleton);

        /// <summary>
        /// This is the only overload that takes a ready instance and a name, and it takes no
        /// lifetime.
        /// </summary>
        void Register<TInterface>(object instance, string serviceName);

        void Register<TInterface, TImplement>(LifeScope lifeScope = LifeScope.Singeleton)
            where TImplement : TInterface;

        object Resolve(Type instanceType);

        TObject Resolve<TObject>();

        void Release(object obj);
    }
}
