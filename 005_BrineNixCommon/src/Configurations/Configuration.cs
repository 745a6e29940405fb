namespace BrineNix.Common.Configurations
{
    /// <summary>
    /// The one configuration object that the start of a program chains its setup on.
    /// </summary>
    public class Configuration
    {
        public static Configuration Instance { get; } = new Configuration();

        private Configuration()
        {
        }
    }
}
