// Stand-in for LitJson: a small replacement with the members the game calls.
using System.IO;
using System.Text;
using Newtonsoft.Json;
namespace LitJson
{
	// Writes JSON text into a StringBuilder; hands on to Newtonsoft.Json's JsonTextWriter.
	public class JsonWriter
	{
		private readonly StringBuilder builder;
		private readonly JsonTextWriter writer;

		public JsonWriter() : this(new StringBuilder())
		{
		}

		public JsonWriter(StringBuilder sb)
		{
			builder = sb;
			writer = new JsonTextWriter(new StringWriter(sb));
			writer.Formatting = Formatting.None;
		}

		public void Write(string str) { writer.WriteValue(str); writer.Flush(); }
		public void Write(int number) { writer.WriteValue(number); writer.Flush(); }
		public void Write(long number) { writer.WriteValue(number); writer.Flush(); }
		public void Write(double number) { writer.WriteValue(number); writer.Flush(); }
		public void Write(bool boolean) { writer.WriteValue(boolean); writer.Flush(); }

		/// <summary>
		/// Calls made out of order throw Newtonsoft's JsonWriterException here, where LitJson
		/// throws its own JsonException.
		/// </summary>
		public void WritePropertyName(string name) { writer.WritePropertyName(name); writer.Flush(); }
		public void WriteObjectStart() { writer.WriteStartObject(); writer.Flush(); }
		public void WriteObjectEnd() { writer.WriteEndObject(); writer.Flush(); }
		public void WriteArrayStart() { writer.WriteStartArray(); writer.Flush(); }
		public void WriteArrayEnd() { writer.WriteEndArray(); writer.Flush(); }

		public override string ToString()
		{
			return builder.ToString();
		}
	}
}
