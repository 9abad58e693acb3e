using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelroRo.JSon
{
    /// <summary>
    /// A node of parsed JSON. ToString gives the node's JSON text, so a string value comes back
    /// quoted and a true comes back as true.
    /// </summary>
    public class JSONObject
    {
        private JToken token;

        public JSONObject(string json)
        {
            token = JToken.Parse(json);
        }

        private JSONObject(JToken token)
        {
            this.token = token;
        }

        /// <summary>
        /// The field of an object node, or null where the node has no such field.
        /// </summary>
        public JSONObject this[string key]
        {
            get
            {
                JObject jObject = token as JObject;
                JToken value;
                return jObject != null && jObject.TryGetValue(key, out value) ? new JSONObject(value) : null;
            }
        }

        /// <summary>
        /// The item of an array node, or null past its end.
        /// </summary>
        public JSONObject this[int index]
        {
            get
            {
                JArray jArray = token as JArray;
                return jArray != null && index < jArray.Count ? new JSONObject(jArray[index]) : null;
            }
        }

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }
}
