// Stand-in for LitJson: a small replacement with the members the game calls.
using System.IO;
using Newtonsoft.Json;
namespace LitJson
{
	public enum JsonToken
	{
		None,
		ObjectStart,
		PropertyName,
		ObjectEnd,
		ArrayStart,
		ArrayEnd,
		Int,
		Long,
		Double,
		String,
		Boolean,
		Null
	}

	// Reads JSON text token by token; hands on to Newtonsoft.Json's JsonTextReader.
	public class JsonReader
	{
		private readonly JsonTextReader reader;
		private JsonToken token;
		private object value;

		public JsonReader(string json)
		{
			reader = new JsonTextReader(new StringReader(json));
			reader.DateParseHandling = DateParseHandling.None;
		}

		public JsonToken Token
		{
			get { return token; }
		}

		public object Value
		{
			get { return value; }
		}

		public bool Read()
		{
			// Malformed text here throws Newtonsoft's JsonReaderException, whereas the real
			// LitJson reader throws LitJson's own JsonException, so code that catches only
			// JsonException will not catch it.
			while (reader.Read())
			{
				value = null;
				switch (reader.TokenType)
				{
					case Newtonsoft.Json.JsonToken.StartObject: token = JsonToken.ObjectStart; return true;
					case Newtonsoft.Json.JsonToken.EndObject: token = JsonToken.ObjectEnd; return true;
					case Newtonsoft.Json.JsonToken.StartArray: token = JsonToken.ArrayStart; return true;
					case Newtonsoft.Json.JsonToken.EndArray: token = JsonToken.ArrayEnd; return true;
					case Newtonsoft.Json.JsonToken.PropertyName: token = JsonToken.PropertyName; value = reader.Value; return true;
					case Newtonsoft.Json.JsonToken.String: token = JsonToken.String; value = reader.Value; return true;
					case Newtonsoft.Json.JsonToken.Boolean: token = JsonToken.Boolean; value = reader.Value; return true;
					case Newtonsoft.Json.JsonToken.Null: token = JsonToken.Null; return true;
					case Newtonsoft.Json.JsonToken.Float: token = JsonToken.Double; value = System.Convert.ToDouble(reader.Value); return true;
					case Newtonsoft.Json.JsonToken.Integer:
						long n = System.Convert.ToInt64(reader.Value);
						if (n >= int.MinValue && n <= int.MaxValue)
						{
							token = JsonToken.Int;
							value = (int)n;
						}
						else
						{
							token = JsonToken.Long;
							value = n;
						}
						return true;
				}
			}
			token = JsonToken.None;
			value = null;
			return false;
		}
	}
}
