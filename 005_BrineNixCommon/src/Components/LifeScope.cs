/*
 * The lifetime choices a registration can request from the object container.
 */
namespace BrineNix.Common.Components
{
    public enum LifeScope
    {
        Transient,
        Singeleton,
        Instance
    }
}
