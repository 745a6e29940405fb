using System.Text.RegularExpressions;

namespace BrineNix.Material.Tools
{
    public static class MetarnetRegex
    {
        private static readonly Regex Email = new Regex(@"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");

        /// <summary>Whether the text is an e-mail address (name@domain.tld); null or empty is not.</summary>
        public static bool IsEmail(string text)
        {
            return !string.IsNullOrEmpty(text) && Email.IsMatch(text);
        }
    }
}
