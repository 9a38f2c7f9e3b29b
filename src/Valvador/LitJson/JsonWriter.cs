/*
 * Builds JSON text in memory: each call passes one token to a Utf8JsonWriter over a private
 * MemoryStream, which escapes the strings and checks that tokens nest validly. ToString flushes
 * the writer and decodes the bytes written so far as UTF-8.
 */
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Valvador.LitJson
{
	/// <summary>
	/// Writes JSON text token by token; System.Text.Json's writer does the escaping underneath.
	/// </summary>
	public class JsonWriter
	{
		readonly MemoryStream stream = new MemoryStream();
		readonly Utf8JsonWriter writer;

		public JsonWriter()
		{
			writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
		}

		public void WriteObjectStart() { writer.WriteStartObject(); }
		public void WriteObjectEnd() { writer.WriteEndObject(); }
		public void WriteArrayStart() { writer.WriteStartArray(); }
		public void WriteArrayEnd() { writer.WriteEndArray(); }
		public void WritePropertyName(string name) { writer.WritePropertyName(name); }
		public void Write(bool value) { writer.WriteBooleanValue(value); }
		public void Write(long value) { writer.WriteNumberValue(value); }
		public void Write(ulong value) { writer.WriteNumberValue(value); }
		public void Write(double value) { writer.WriteNumberValue(value); }

		/// <summary>
		/// A null string writes JSON null.
		/// </summary>
		public void Write(string value)
		{
			if (value == null) {
				writer.WriteNullValue();
			} else {
				writer.WriteStringValue(value);
			}
		}

		public override string ToString()
		{
			// The writer buffers its output, so without this flush the last tokens would not be in
			// the stream yet.
			writer.Flush();
			// GetBuffer returns the whole internal array, which can be longer than the data, so
			// Length limits the decode to the bytes actually written.
			return Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length);
		}
	}
}
