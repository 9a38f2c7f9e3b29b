using System;

namespace Valvador.LitJson
{
	/// <summary>
	/// Maps a field or property to the JSON key given, e.g. [JsonProperty("pid")].
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonProperty : Attribute
	{
		public JsonProperty(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>
	/// The member is neither read from nor written to JSON.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonIgnore : Attribute
	{
	}

	/// <summary>
	/// Picks how an enum member is written; reading accepts the name, the alias or the number.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonEnum : Attribute
	{
		public JsonEnumOptions Option { get; set; }
	}

	/// <summary>
	/// The short name an enum value has in JSON under JsonEnumOptions.UseAlias, e.g. [JsonEnumAlias("FA")].
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class JsonEnumAlias : Attribute
	{
		public JsonEnumAlias(string alias)
		{
			Alias = alias;
		}

		public string Alias { get; private set; }
	}

	/// <summary>
	/// Which members of a class are mapped without a JsonProperty of their own: public fields always,
	/// public properties and statics unless switched off here.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
	public class JsonAutoDetect : Attribute
	{
		public bool Property { get; set; } = true;
		public bool Static { get; set; } = true;
	}

	/// <summary>
	/// The member's type is read from the named property of the same object (any visibility) once
	/// the other members are set, e.g. [JsonDynamic("ValueType")]; a null type reads plain values.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class JsonDynamic : Attribute
	{
		public JsonDynamic(string typePropertyName)
		{
			TypePropertyName = typePropertyName;
		}

		public string TypePropertyName { get; private set; }
	}
}
