namespace BrineNix.Common.Components
{
    /// <summary>
    /// Holds the program's object container, set once at start by the configuration.
    /// </summary>
    public static class ObjectContainer
    {
        public static IObjectContainer Current { get; private set; }

        public static void SetContainer(IObjectContainer container)
        {
            Current = container;
        }
    }
}
