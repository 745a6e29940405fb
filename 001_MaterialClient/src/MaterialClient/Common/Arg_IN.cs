using System.Collections.Generic;
using System.Linq;

namespace MaterialClient.Common
{
    public static class Arg_IN
    {
        /// <summary>
        /// The items as the body of an SQL IN list: 'a','b'. A quote inside an item is doubled.
        /// </summary>
        public static string Str<T>(List<T> items)
        {
            return string.Join(",", items.Select(item => "'" + item.ToString().Replace("'", "''") + "'"));
        }
    }
}
