/*
 * Defines attributes that tag enum fields with a code, a localization key with format arguments
 * and an image, a batter, pitcher or starter flag, an order number or a text. Each attribute's
 * static helpers find the enum field named by the value's ToString through reflection and read the
 * attribute from it. When the field lacks the attribute they return null, false or zero. The role
 * attributes can also list every enum value that carries them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace HRBall.DataModel {
	#region Attribute
	[AttributeUsage(AttributeTargets.Field)]
	public class CodeAttribute : Attribute {

		public string Code { get; private set; }

		public CodeAttribute(string code)
		{
			Code = code;
		}
		
		/// <summary>
		/// Returns null when the value's field has no CodeAttribute.
		/// </summary>
		public static string GetCode<T>(T enumValue)
		{
			FieldInfo fieldInfo = typeof(T).GetField(enumValue.ToString());
			if (Attribute.GetCustomAttribute(fieldInfo, typeof(CodeAttribute)) is CodeAttribute localizationAttribute)
				return localizationAttribute.Code;
			else
				return null;
		}
		
		/// <summary>
		/// Scans the enum values in ascending underlying order and returns the first value whose
		/// code equals the given one, or null. A null code matches the first value that has no
		/// CodeAttribute, because GetCode returns null for it.
		/// </summary>
		public static T? Parse<T>(string code) where T : struct
		{
			Array enums = Enum.GetValues(typeof(T));
			foreach (T  item in enums) {
				string itemCode = GetCode(item);
				if (itemCode == code)
					return item;
			} 
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class LocalizationAttribute : Attribute {

		public string Key { get; private set; }
		public object[] Params { get; private set; }

		public string Image { get; set; }

		public LocalizationAttribute(string key, params object[] param)
		{
			Key = key;
			Params = param;
		}

		/// <summary>
		/// With format arguments, the localized text is passed to string.Format so that its
		/// placeholders take the attribute's params; without them, the text is returned as is.
		/// </summary>
		public static string GetLocalizedString<T>(T enumValue)
		{
			FieldInfo fieldInfo = typeof(T).GetField(enumValue.ToString());
			if (Attribute.GetCustomAttribute(fieldInfo, typeof(LocalizationAttribute)) is LocalizationAttribute localizationAttribute) {
				if (localizationAttribute.Params == null || localizationAttribute.Params.Length == 0)
					return Localization.Get(localizationAttribute.Key);
				else
					return string.Format(Localization.Get(localizationAttribute.Key), localizationAttribute.Params);
			} else {
				return null;
			}
		}

		/// <summary>
		/// Here the format builds the lookup key and the attribute's params are ignored; for
		/// example, format "{0}_desc" with key "k" looks up "k_desc".
		/// </summary>
		public static string GetLocalizedString<T>(T enumValue, string format)
		{
			FieldInfo fieldInfo = typeof(T).GetField(enumValue.ToString());
			if (Attribute.GetCustomAttribute(fieldInfo, typeof(LocalizationAttribute)) is LocalizationAttribute localizationAttribute)
				return Localization.Get(string.Format(format, localizationAttribute.Key));
			else
				return null;
		}

		/// <summary>
		/// Image is set by name where the attribute is applied, so it can be null even when the
		/// attribute is present.
		/// </summary>
		public static string GetLocalizedImage<T>(T enumValue)
		{
			FieldInfo fieldInfo = typeof(T).GetField(enumValue.ToString());
			if (Attribute.GetCustomAttribute(fieldInfo, typeof(LocalizationAttribute)) is LocalizationAttribute localizationAttribute)
				return localizationAttribute.Image;
			else
				return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class BatterAttribute : Attribute {
		public BatterAttribute()
		{
		}
		
		/// <summary>
		/// True only when the value's field carries the attribute.
		/// </summary>
		public static bool IsBatter<T>(T enumValue)
		{
			return Attribute.GetCustomAttribute(
				typeof(T).GetField(enumValue.ToString()),
				typeof(BatterAttribute)) != null;
		}
		
		/// <summary>
		/// Returns the batter-tagged enum values in ascending underlying order, optionally narrowed
		/// by the predicate; a null predicate keeps every tagged value.
		/// </summary>
		public static T[] Select<T>(Predicate<T> predicate = null)
		{
			List<T> lst = new List<T>();
			Array enums = Enum.GetValues(typeof(T));
			foreach (T item in enums)
				if (IsBatter(item))
					if (predicate == null || predicate(item))
						lst.Add(item);
			return lst.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class PitcherAttribute : Attribute {
		public PitcherAttribute()
		{
		}
		
		public static bool IsPitcher<T>(T enumValue)
		{
			return Attribute.GetCustomAttribute(
				typeof(T).GetField(enumValue.ToString()),
				typeof(PitcherAttribute)) != null;
		}
		
		/// <summary>
		/// Same selection as the batter version, for values tagged as pitchers.
		/// </summary>
		public static T[] Select<T>(Predicate<T> predicate = null)
		{
			List<T> lst = new List<T>();
			Array enums = Enum.GetValues(typeof(T));
			foreach (T item in enums)
				if (IsPitcher(item))
					if (predicate == null || predicate(item))
						lst.Add(item);
			return lst.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class StarterAttribute : Attribute {

		public StarterAttribute()
		{
		}
		
		public static bool IsStarter<T>(T enumValue)
		{
			return Attribute.GetCustomAttribute(
				typeof(T).GetField(enumValue.ToString()),
				typeof(StarterAttribute)) != null;
		}
		
		/// <summary>
		/// Same selection as the batter version, for values tagged as starters.
		/// </summary>
		public static T[] Select<T>(Predicate<T> predicate = null)
		{
			List<T> lst = new List<T>();
			Array enums = Enum.GetValues(typeof(T));
			foreach (T item in enums)
				if (IsStarter(item))
					if (predicate == null || predicate(item))
						lst.Add(item);
			return lst.ToArray();
		}
	}
	[AttributeUsage(AttributeTargets.Field)]
	public class OrderAttribute : Attribute {
        public int Order;

		public OrderAttribute(int order)
		{
			Order = order;
		}

		/// <summary>
		/// Untagged values give 0, which cannot be told apart from an explicit order of 0.
		/// </summary>
		public static int GetOrder<T>(T enumValue)
		{
			FieldInfo fieldInfo = typeof(T).GetField(enumValue.ToString());
			if (Attribute.GetCustomAttribute(fieldInfo, typeof(OrderAttribute)) is OrderAttribute orderAttribute)
				return orderAttribute.Order;
			else
				return 0;
		}
    }

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAttribute : Attribute
	{
		public string Text { get; private set; }

		public TextAttribute(string text)
		{
			Text = text;
		}

		/// <summary>
		/// Returns the raw text without localization, or null when the value is untagged.
		/// </summary>
		public static string GetText<T>(T enumValue)
		{
			FieldInfo fieldInfo = typeof(T).GetField(enumValue.ToString());
			if (Attribute.GetCustomAttribute(fieldInfo, typeof(TextAttribute)) is TextAttribute localizationAttribute)
				return localizationAttribute.Text;
			else
				return null;
		}
	}
	#endregion

}
