/*
 * Plain data holder with three settable string properties and no validation, so each starts null
 * until assigned.
 */
namespace MaterialClient.ViewModels
{
    public class Env
    {
        public string Image
        {
            set;
            get;
        }

        public string Name
        {
            set;
            get;
        }

        public string EnvFile
        {
            set;
            get;
        }
    }
}
