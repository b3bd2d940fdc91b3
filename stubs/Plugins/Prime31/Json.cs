// Stand-in for the Prime31 Json helper (hands on to System.Text.Json).
using System.Text.Json;

namespace Prime31
{
    public static class Json
    {
        public static string jsonEncode(object obj)
        {
            return JsonSerializer.Serialize(obj, obj == null ? typeof(object) : obj.GetType());
        }
    }
}
