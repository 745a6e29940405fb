namespace BrineNix.Common.Configurations
{
    public static class CommonComponentsExetension
    {
        /// <summary>
        /// The common library's only component is the object container, which UseAutofac has
        /// already set; there is nothing more to register.
        /// </summary>
        public static Configuration RegisterCommonComponents(this Configuration configuration)
        {
            return configuration;
        }
    }
}
