using System.Collections.Generic;

namespace miviZo.Services.Helpers
{
    public static class DynamicHelper
    {
        /// <summary>
        /// Flurl returns JSON objects as ExpandoObject, whose members are dictionary keys; any
        /// other object is asked for a property of that name.
        /// </summary>
        public static bool PropertyExists(dynamic obj, string name)
        {
            if (obj is IDictionary<string, object> dictionary)
                return dictionary.ContainsKey(name);

            return obj != null && ((object)obj).GetType().GetProperty(name) != null;
        }
    }
}
