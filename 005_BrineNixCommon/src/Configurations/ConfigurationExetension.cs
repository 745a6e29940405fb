/*
 * Adds a chainable UseAutofac step to Configuration: it builds an Autofac-backed container from
 * the given or a new builder, hands it to ObjectContainer.SetContainer, and returns the same
 * configuration.
 */
using BrineNix.Common.Components;
using BrineNix.Common.IOC.Autofac;
using Autofac;

namespace BrineNix.Common.Configurations
{
    public static class ConfigurationExetension
    {
        public static Configuration UseAutofac(this Configuration configuration, ContainerBuilder builder = null)
        {
            ObjectContainer.SetContainer(new AutofacObjectContainer(builder));
            return configuration;
        }
    }
}
