// Stand-in for LitJson: a small replacement with the members the game calls.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace LitJson
{
	public class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			JsonSerializerSettings settings = new JsonSerializerSettings();
			settings.DateParseHandling = DateParseHandling.None;
			JToken token = JsonConvert.DeserializeObject<JToken>(json, settings);
			if (token == null)
				throw new JsonException("empty JSON text");
			return new JsonData(token);
		}
	}
}
