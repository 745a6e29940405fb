// Stand-in for System.Web.Extensions' JavaScriptSerializer, which .NET 10 does not have (see
// README.md, "stubs"): only the members the toolbox calls, handing on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace System.Web.Script.Serialization
{
    public class JavaScriptSerializer
    {
        public T Deserialize<T>(string input)
        {
            return JsonConvert.DeserializeObject<T>(input);
        }

        public string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }
    }
}
