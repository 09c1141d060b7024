// A small replacement for the SimpleJSON library: JSONNode with Parse, the string indexer and
// AsInt, handing on to Newtonsoft.Json (JToken).
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
	public class JSONNode
	{
		// Null for an empty node, and for a key that is absent.
		readonly JToken token;

		public JSONNode() { }

		JSONNode(JToken token)
		{
			this.token = token;
		}

		// Throws Newtonsoft.Json.JsonReaderException on text that is not JSON.
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JToken.Parse(text));
		}

		// An absent key, or a node that is not an object, gives an empty node.
		public JSONNode this[string key]
		{
			get
			{
				JObject obj = token as JObject;
				return new JSONNode(obj != null ? obj[key] : null);
			}
		}

		// The number the node holds (a string of digits too), cut to an int; 0 when it holds none.
		public int AsInt
		{
			get
			{
				JValue value = token as JValue;
				double d;
				if (value != null && double.TryParse(value.ToString(CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
				{
					return (int)d;
				}
				return 0;
			}
		}
	}
}
