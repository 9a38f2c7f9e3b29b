/*
 * Converts JSON text to typed objects, and objects back to JSON text, by reflection. ToObject
 * parses the text once with JsonDocument. ReadValue then picks a reader from the target type and
 * the element's kind: enums, strings, numbers and booleans go through conversions, arrays fill
 * arrays or lists, and objects fill dictionaries or member-mapped instances. ToJson walks an
 * object through WriteValue into a JsonWriter. Both directions use GetMembers, which scans a
 * type's attributes and caches the mapped members for that type.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;

namespace Valvador.LitJson
{
	/// <summary>
	/// Maps JSON text to objects and back by reflection, honouring JsonProperty, JsonIgnore, JsonEnum,
	/// JsonEnumAlias, JsonAutoDetect and JsonDynamic; System.Text.Json parses the text underneath.
	/// Untyped values read as Dictionary&lt;string, object&gt;, List&lt;object&gt;, string, bool,
	/// int, long or double.
	/// </summary>
	public static class JsonMapper
	{
		/// <summary>
		/// Filled lazily by GetMembers. Under concurrent first use GetOrAdd may build a list more
		/// than once, but only one list is kept.
		/// </summary>
		static readonly ConcurrentDictionary<Type, List<PropertyMetadata>> typeMembers = new ConcurrentDictionary<Type, List<PropertyMetadata>>();
		/// <summary>
		/// Numbers and dates read and write the same whatever the device culture, so "1.5" never
		/// reads as 15 under a comma-decimal culture.
		/// </summary>
		static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

		public static T ToObject<T>(string json)
		{
			return (T)ToObject(typeof(T), json);
		}

		public static object ToObject(Type type, string json)
		{
			using (var document = JsonDocument.Parse(json)) {
				return ReadValue(type, document.RootElement);
			}
		}

		public static string ToJson(object obj)
		{
			var writer = new JsonWriter();
			// No enum option at the top level, so a bare enum is written by its name.
			WriteValue(obj, writer, null);
			return writer.ToString();
		}

		/// <summary>
		/// Members with a JsonProperty are always mapped; others by the class's JsonAutoDetect
		/// (public fields always, properties and statics unless it turns them off).
		/// </summary>
		static List<PropertyMetadata> GetMembers(Type type)
		{
			return typeMembers.GetOrAdd(type, t => {
				var members = new List<PropertyMetadata>();
				// A class without JsonAutoDetect gets its defaults: properties and statics on.
				var autoDetect = (JsonAutoDetect)Attribute.GetCustomAttribute(t, typeof(JsonAutoDetect), true) ?? new JsonAutoDetect();
				foreach (var field in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)) {
					var named = field.IsDefined(typeof(JsonProperty), true);
					// Constants are skipped. Readonly fields are listed and so are written, though
					// SetValue leaves them unset when reading.
					if (!field.IsLiteral && !field.IsDefined(typeof(JsonIgnore), true) && (named || !field.IsStatic || autoDetect.Static)) {
						members.Add(Metadata(field, field.FieldType, true));
					}
				}
				foreach (var property in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)) {
					var named = property.IsDefined(typeof(JsonProperty), true);
					// A property counts as static by its getter, or by its setter when it has no
					// getter. Only public members are scanned at all.
					var detected = autoDetect.Property && (!(property.GetMethod ?? property.SetMethod).IsStatic || autoDetect.Static);
					if (property.GetIndexParameters().Length == 0 && !property.IsDefined(typeof(JsonIgnore), true) && (named || detected)) {
						members.Add(Metadata(property, property.PropertyType, false));
					}
				}
				return members;
			});
		}

		static PropertyMetadata Metadata(MemberInfo info, Type type, bool isField)
		{
			var property = (JsonProperty)Attribute.GetCustomAttribute(info, typeof(JsonProperty), true);
			var jsonEnum = (JsonEnum)Attribute.GetCustomAttribute(info, typeof(JsonEnum), true);
			var dynamic = (JsonDynamic)Attribute.GetCustomAttribute(info, typeof(JsonDynamic), true);
			// DynamicType is null when the named type property does not exist, and the member then
			// reads by its declared type.
			return new PropertyMetadata {
				Name = property != null ? property.Name : info.Name,
				Info = info,
				IsField = isField,
				Type = type,
				DynamicType = dynamic == null ? null : info.DeclaringType.GetProperty(dynamic.TypePropertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance),
				EnumOption = jsonEnum == null ? (JsonEnumOptions?)null : jsonEnum.Option
			};
		}

		static object GetValue(PropertyMetadata member, object obj)
		{
			return member.IsField ? ((FieldInfo)member.Info).GetValue(obj) : ((PropertyInfo)member.Info).GetValue(obj);
		}

		static void SetValue(PropertyMetadata member, object obj, object value)
		{
			if (member.IsField) {
				var field = (FieldInfo)member.Info;
				// A readonly field, or a property without a setter, keeps its constructed value. A
				// setter of any visibility is used.
				if (!field.IsInitOnly) {
					field.SetValue(obj, value);
				}
			} else if (((PropertyInfo)member.Info).SetMethod != null) {
				((PropertyInfo)member.Info).SetValue(obj, value);
			}
		}

		#region Reading

		static object ReadValue(Type type, JsonElement json)
		{
			if (type == null || type == typeof(object)) {
				return ReadUntyped(json);
			}
			if (json.ValueKind == JsonValueKind.Null || json.ValueKind == JsonValueKind.Undefined) {
				// JSON null gives a value type's default (0 for int) and null for reference and
				// Nullable types.
				return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
			}
			// Unwraps Nullable, so int? reads as int from here on.
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type.IsEnum) {
				return ReadEnum(type, json);
			}
			switch (json.ValueKind) {
			case JsonValueKind.String:
				return ConvertString(json.GetString(), type);
			case JsonValueKind.Number:
				if (type == typeof(string)) {
					// The raw text is kept, so 1.50 reads as "1.50", not "1.5".
					return json.GetRawText();
				}
				if (type == typeof(DateTime)) {
					// The number is Unix milliseconds in UTC; 0 gives the epoch.
					return DateTimeOffset.FromUnixTimeMilliseconds(json.GetInt64()).UtcDateTime;
				}
				long integer;
				// Integers are tried first so large longs keep their precision. ChangeType then
				// rounds to nearest even, so 2.5 into int gives 2. Out of range throws, for
				// example 300 into byte.
				return Convert.ChangeType(json.TryGetInt64(out integer) ? (object)integer : json.GetDouble(), type, invariant);
			case JsonValueKind.True:
			case JsonValueKind.False:
				return Convert.ChangeType(json.GetBoolean(), type, invariant);
			case JsonValueKind.Array:
				return ReadArray(type, json);
			default:
				// Only objects reach here, since null and undefined returned earlier.
				return ReadObject(type, json);
			}
		}

		static object ConvertString(string text, Type type)
		{
			if (type == typeof(string)) {
				return text;
			}
			if (type.IsEnum) {
				return ParseEnum(type, text);
			}
			if (type == typeof(DateTime)) {
				// RoundtripKind keeps a trailing Z as UTC, matching the "o" text WriteValue
				// writes.
				return DateTime.Parse(text, invariant, DateTimeStyles.RoundtripKind);
			}
			return Convert.ChangeType(text, type, invariant);
		}

		static object ReadEnum(Type type, JsonElement json)
		{
			if (json.ValueKind == JsonValueKind.String) {
				return ParseEnum(type, json.GetString());
			}
			// Any number is accepted, including one that names no member.
			return Enum.ToObject(type, json.GetInt64());
		}

		/// <summary>
		/// Takes a member name, a JsonEnumAlias or a number written as text.
		/// </summary>
		static object ParseEnum(Type type, string text)
		{
			// Aliases are checked first and match case-sensitively. Enum.Parse then takes a name
			// in any case, or numeric text such as "2".
			foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static)) {
				var alias = (JsonEnumAlias)Attribute.GetCustomAttribute(field, typeof(JsonEnumAlias));
				if (alias != null && alias.Alias == text) {
					return field.GetValue(null);
				}
			}
			return Enum.Parse(type, text, true);
		}

		static object ReadArray(Type type, JsonElement json)
		{
			if (type.IsArray) {
				var elementType = type.GetElementType();
				var array = Array.CreateInstance(elementType, json.GetArrayLength());
				var index = 0;
				foreach (var item in json.EnumerateArray()) {
					array.SetValue(ReadValue(elementType, item), index++);
				}
				return array;
			}
			// Any other target must be an IList with a parameterless constructor, which may be
			// non-public. A non-generic list such as ArrayList gets untyped items.
			var list = (IList)Activator.CreateInstance(type, true);
			var itemType = GenericArgument(type, typeof(IList<>), 0) ?? typeof(object);
			foreach (var item in json.EnumerateArray()) {
				list.Add(ReadValue(itemType, item));
			}
			return list;
		}

		static object ReadObject(Type type, JsonElement json)
		{
			var obj = Activator.CreateInstance(type, true);
			var dictionary = obj as IDictionary;
			if (dictionary != null) {
				// Keys are converted from text, so "5" becomes 5 for Dictionary<int, string>. A
				// plain Hashtable such as JsonObject gets string keys and untyped values.
				var keyType = GenericArgument(type, typeof(IDictionary<,>), 0) ?? typeof(string);
				var valueType = GenericArgument(type, typeof(IDictionary<,>), 1) ?? typeof(object);
				var variant = obj as IVariantTypeDictionary;
				foreach (var property in json.EnumerateObject()) {
					var key = ConvertString(property.Name, keyType);
					// A repeated key overwrites, so the last occurrence wins.
					dictionary[key] = ReadValue(variant != null ? variant.GetElementType(key) : valueType, property.Value);
				}
				return obj;
			}
			var members = GetMembers(type);
			List<KeyValuePair<PropertyMetadata, JsonElement>> dynamics = null;
			foreach (var property in json.EnumerateObject()) {
				// Keys match member names exactly, case included. Keys with no member are ignored,
				// and a repeated key sets the member again.
				var index = members.FindIndex(m => m.Name == property.Name);
				if (index < 0) {
					continue;
				}
				var member = members[index];
				if (member.DynamicType != null) {
					// Typed after the other members, which the type may depend on.
					dynamics = dynamics ?? new List<KeyValuePair<PropertyMetadata, JsonElement>>();
					dynamics.Add(new KeyValuePair<PropertyMetadata, JsonElement>(member, property.Value));
				} else {
					SetValue(member, obj, ReadValue(member.Type, property.Value));
				}
			}
			if (dynamics != null) {
				foreach (var pair in dynamics) {
					// The type is read from the object after the plain members are set. A null
					// type reads the value untyped.
					SetValue(pair.Key, obj, ReadValue((Type)pair.Key.DynamicType.GetValue(obj), pair.Value));
				}
			}
			return obj;
		}

		static object ReadUntyped(JsonElement json)
		{
			switch (json.ValueKind) {
			case JsonValueKind.String:
				return json.GetString();
			case JsonValueKind.Number:
				int small;
				long integer;
				// The smallest fit wins: 7 reads as int, 3000000000 as long, 1.5 as double.
				if (json.TryGetInt32(out small)) {
					return small;
				}
				return json.TryGetInt64(out integer) ? (object)integer : json.GetDouble();
			case JsonValueKind.True:
			case JsonValueKind.False:
				return json.GetBoolean();
			case JsonValueKind.Array:
				return ReadArray(typeof(List<object>), json);
			case JsonValueKind.Object:
				return ReadObject(typeof(Dictionary<string, object>), json);
			default:
				return null;
			}
		}

		static Type GenericArgument(Type type, Type genericInterface, int index)
		{
			foreach (var item in type.GetInterfaces()) {
				// The first matching interface decides; index picks its type argument.
				if (item.IsGenericType && item.GetGenericTypeDefinition() == genericInterface) {
					return item.GetGenericArguments()[index];
				}
			}
			return null;
		}

		#endregion

		#region Writing

		static void WriteValue(object obj, JsonWriter writer, JsonEnumOptions? enumOption)
		{
			// Strings come first because a string is also IEnumerable.
			if (obj == null || obj is string) {
				writer.Write((string)obj);
			} else if (obj is bool) {
				writer.Write((bool)obj);
			} else if (obj is Enum) {
				WriteEnum((Enum)obj, writer, enumOption ?? JsonEnumOptions.UseToString);
			} else if (obj is DateTime) {
				// Round-trip "o" text, which ConvertString reads back.
				writer.Write(((DateTime)obj).ToString("o", invariant));
			} else if (obj is float || obj is double || obj is decimal) {
				// decimal is written through double and may lose digits.
				writer.Write(Convert.ToDouble(obj, invariant));
			} else if (obj is ulong) {
				writer.Write((ulong)obj);
			} else if (obj is char) {
				writer.Write(obj.ToString());
			} else if (obj.GetType().IsPrimitive) {
				// ulong was handled above because it can exceed long. Other integer primitives are
				// written as long.
				writer.Write(Convert.ToInt64(obj, invariant));
			} else if (obj is IDictionary) {
				writer.WriteObjectStart();
				foreach (DictionaryEntry entry in (IDictionary)obj) {
					writer.WritePropertyName(Convert.ToString(entry.Key, invariant));
					WriteValue(entry.Value, writer, null);
				}
				writer.WriteObjectEnd();
			} else if (obj is IEnumerable) {
				writer.WriteArrayStart();
				foreach (var item in (IEnumerable)obj) {
					WriteValue(item, writer, null);
				}
				writer.WriteArrayEnd();
			} else {
				writer.WriteObjectStart();
				foreach (var member in GetMembers(obj.GetType())) {
					// Write-only properties are skipped. Getter-only properties and readonly
					// fields are still written.
					if (member.IsField || ((PropertyInfo)member.Info).GetMethod != null) {
						writer.WritePropertyName(member.Name);
						// Only the member's own value gets its JsonEnum option. Enums inside lists
						// or dictionaries fall back to their names.
						WriteValue(GetValue(member, obj), writer, member.EnumOption);
					}
				}
				writer.WriteObjectEnd();
			}
		}

		static void WriteEnum(Enum value, JsonWriter writer, JsonEnumOptions option)
		{
			if (option == JsonEnumOptions.UseUnderlyingType) {
				writer.Write(Convert.ToInt64(value, invariant));
				return;
			}
			var name = value.ToString();
			if (option == JsonEnumOptions.UseAlias) {
				// A combined flags value such as "A, B" finds no field and keeps its ToString
				// text.
				var field = value.GetType().GetField(name);
				var alias = field == null ? null : (JsonEnumAlias)Attribute.GetCustomAttribute(field, typeof(JsonEnumAlias));
				if (alias != null) {
					name = alias.Alias;
				}
			}
			writer.Write(name);
		}

		#endregion
	}
}
