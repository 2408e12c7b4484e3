// Stand-in for LitJson: a small replacement with the members the game calls.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace LitJson
{
	// A parsed JSON value (object, array or scalar); hands on to Newtonsoft.Json's JToken.
	public class JsonData
	{
		private readonly JToken token;

		internal JsonData(JToken token)
		{
			this.token = token;
		}

		public JsonData this[string name]
		{
			get
			{
				JObject obj = token as JObject;
				if (obj == null)
					throw new System.InvalidOperationException("JsonData is not an object");
				JToken value;
				if (!obj.TryGetValue(name, out value))
					throw new System.Collections.Generic.KeyNotFoundException(name);
				return new JsonData(value);
			}
		}

		// A string or number gives its plain value; an object or array gives its JSON text.
		public override string ToString()
		{
			JValue value = token as JValue;
			if (value != null)
			{
				if (value.Value == null)
					return string.Empty;
				if (value.Value is bool)
					return ((bool)value.Value) ? "True" : "False";
				return System.Convert.ToString(value.Value, System.Globalization.CultureInfo.InvariantCulture);
			}
			// Objects and arrays give their JSON text here; LitJson gives the fixed strings
			// "JsonData object" and "JsonData array".
			return token.ToString(Formatting.None);
		}
	}
}
