/*
 * Defines three ways an enum may be written, and a struct that holds one member's name, reflection
 * info, field flag, type and an optional enum option.
 */
using System;
using System.Reflection;

namespace Valvador.LitJson
{
	public enum JsonEnumOptions
	{
		UseUnderlyingType,
		UseToString,
		UseAlias
	}
	
	internal struct PropertyMetadata
	{
		public string         Name;
		public MemberInfo     Info;
		public bool           IsField;
		public Type           Type;
		public PropertyInfo     DynamicType;
		public JsonEnumOptions? EnumOption;
	}
}
