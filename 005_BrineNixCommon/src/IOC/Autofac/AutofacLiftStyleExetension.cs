/*
 * Maps the library's LifeScope values onto Autofac registration lifetimes, so registration chains
 * can set the scope with one fluent call.
 */
using Autofac.Builder;
using BrineNix.Common.Components;

namespace BrineNix.Common.IOC.Autofac
{
    public static class AutofacLiftStyleExetension
    {
        public static IRegistrationBuilder<TLimit, TReflectionActivatorData, TStyle> SetLifeScope
            <TLimit, TReflectionActivatorData, TStyle>
            (this IRegistrationBuilder<TLimit, TReflectionActivatorData, TStyle> builder, LifeScope lifeScope)
        {
            // Singeleton gives one shared instance, and Instance gives one per lifetime scope; any
            // other value, such as Transient, leaves Autofac's default of a new instance per
            // resolve.
            if (lifeScope == LifeScope.Singeleton)
                return builder.SingleInstance();
            else if (lifeScope == LifeScope.Instance)
                return builder.InstancePerLifetimeScope();
            else
                return builder;
        }
    }
}
