/*
 * Checks the IoC container that Configuration.Instance.UseAutofac sets up as
 * ObjectContainer.Current: each life scope resolves as the test expects, and a null instance or an
 * unregistered type raises an exception.
 */
using System;
using Autofac.Core.Registration;
using BrineNix.Common.Components;
using BrineNix.Common.Configurations;
using Xunit;

namespace Tests.Common
{
    public interface IGreeter { }

    public class Greeter : IGreeter { }

    public class ObjectContainerTests
    {
        /// <summary>The IoC start as 001's AppLauncher makes it, then registrations of each life scope.</summary>
        [Fact]
        public void StartThenRegisterAndResolveEachLifeScope()
        {
            Configuration.Instance.UseAutofac(null).RegisterCommonComponents();
            IObjectContainer container = ObjectContainer.Current;

            container.Register<IGreeter, Greeter>(LifeScope.Transient);
            Assert.NotSame(container.Resolve<IGreeter>(), container.Resolve<IGreeter>());

            container.Register<Greeter>(LifeScope.Singeleton);
            Assert.Same(container.Resolve<Greeter>(), container.Resolve(typeof(Greeter)));

            var given = new Greeter();
            // Registered after the transient Greeter, this instance is what a plain
            // Resolve<IGreeter> is expected to return.
            container.Register<IGreeter>(given, null);
            Assert.Same(given, container.Resolve<IGreeter>());
        }

        [Fact]
        public void NullInstanceAndUnregisteredTypeAreRefused()
        {
            // The common components are not registered here, and the Resolve below expects
            // IGreeter to be unregistered at this point.
            Configuration.Instance.UseAutofac(null);
            IObjectContainer container = ObjectContainer.Current;

            Assert.Throws<ArgumentNullException>(() => container.Register<IGreeter>(null, "greeter"));
            Assert.Throws<ComponentNotRegisteredException>(() => container.Resolve<IGreeter>());
        }
    }
}
