/*
 * Pulls values out of JSON text by scanning LitJson tokens in order, rather than building a full
 * object tree.
 */
using System.Collections;

using LitJson;

namespace DraveLio.IAP
{
	public class JSONParser
	{
		public JSONParser ()
		{
		}
		
		/// <summary>
		/// Returns the text of the value after the first property named token at any depth, or null
		/// if there is none; for example, getValue("code", {"code":0,"msg":"ok"}) gives "0".
		/// </summary>
		public static string getValue(string token, string json)
		{
			JsonReader reader = new JsonReader(json);
			while (reader.Read()) {
				if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == token) {
					reader.Read();
					return reader.Value.ToString();
				}
			}
			return null;
		}

		/// <summary>
		/// Collects each object of every array under the key into a Hashtable of its properties as
		/// strings. Booleans, nulls and nested values are stored as empty strings, empty objects
		/// are skipped, and a key repeated within one object makes Hashtable.Add throw.
		/// </summary>
		public static ArrayList getArray(string token, string json)
		{
			ArrayList results = new ArrayList();
			string key = string.Empty;
			string val = string.Empty;

			JsonReader reader = new JsonReader(json);
			while (reader.Read()) {
				if (reader.Token.ToString() == "PropertyName" && reader.Value.ToString() == token) {
					reader.Read();
					if (reader.Token.ToString() == "ArrayStart") {
						while (reader.Token.ToString() != "ArrayEnd") {
							reader.Read();
							if (reader.Token.ToString() == "ObjectStart") {
								Hashtable object_map = new Hashtable();
								while (reader.Token.ToString() != "ObjectEnd") {
									reader.Read();
									if (reader.Token.ToString() == "PropertyName") {
										key = reader.Value.ToString();
										reader.Read();
										val = string.Empty;
										if (reader.Token.ToString() == "Double" ||
										    reader.Token.ToString() == "Long"   ||
										    reader.Token.ToString() == "Int"    ||
										    reader.Token.ToString() == "String") {
											val = reader.Value.ToString();
										}
										object_map.Add(key,val);
									}
								}
								if (object_map.Count > 0) {
									results.Add(object_map);
								}
							}
						}
					}
				}
			}
			return results;
		}
	}
}
