using System;

public static class UnicodeUtils
{
	/// <summary>
	/// サロゲートペアの補正
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="charIndex">Char index.</param>
	/// <param name="addedChar">Added char.</param>
	public static char ValidateInput(string text, int charIndex, char addedChar)
	{
		// addedChar が文字として不正な場合はその入力を無視
		if (char.IsLowSurrogate(addedChar))
		{
			// '\0' makes the input field drop the character entirely.
			return '\0';
		}
		// addedChar が文字として不正な場合はアスタリスクに置き換え
		if (char.IsHighSurrogate(addedChar))
		{
			// A high surrogate becomes one '*', and the low surrogate that follows is then
			// dropped, so a character outside the basic plane is entered as a single asterisk.
			return '*';
		}
		// 文字コード 0x2100(8448) から 0x26FF(9983) の記号・絵文字はアスタリスクに置き換え
		if (addedChar >= 0x2100 && addedChar <= 0x26FF)
		{
			return '*';
		}
		// 入力不可能な文字
		if (addedChar == 0x3297 || addedChar == 0x3299)
		{
			return '*';
		}
		return addedChar;
	}
	
	/// <summary>
	/// CJK統合漢字かどうか
	/// 参照: http://ja.wikipedia.org/wiki/Unicode一覧
	/// </summary>
	public static bool IsCjkIdeograph(char ch)
	{
		// Each check works on one UTF-16 char, so ideographs outside the basic plane are not
		// matched.
		if (ch >= 0x4e00 && ch <= 0x9fcc) { return true; }
		if (ch >= 0x3400 && ch <= 0x4db5) { return true; }
		if (ch >= 0xf900 && ch <= 0xfaff) { return true; }
		return false;
	}
	
	
	/// <summary>
	/// ひらがなかどうか
	/// 参照: http://ja.wikipedia.org/wiki/Unicode一覧
	/// </summary>
	public static bool IsHiragana(char ch)
	{
		return ch >= 0x3040 && ch <= 0x309f;
	}
	
	/// <summary>
	/// カタカナかどうか
	/// 参照: http://ja.wikipedia.org/wiki/Unicode一覧
	/// </summary>
	public static bool IsKatakana(char ch)
	{
		return ch >= 0x30a0 && ch <= 0x30ff;
	}
	
	/// <summary>
	/// str にひらがな、カタカナのいずれかが含まれているかどうか
	/// </summary>
	public static bool ContainsJapanese(string str)
	{
		foreach (char ch in str)
		{
			if (IsHiragana(ch) || IsKatakana(ch)) { return true; }
		}
		return false;
	}
	
	/// <summary>
	/// An empty string returns true, since no character fails the checks.
	/// </summary>
	public static bool IsJapanese(string str)
	{
		foreach (char ch in str)
		{
			if (IsHiragana(ch)) { continue; }
			if (IsKatakana(ch)) { continue; }
			// Separators such as spaces are allowed between kana.
			if (char.IsSeparator(ch)) { continue; }

			return false;
		}
		return true;
	}
	
	/// <summary>
	/// An empty string returns true; only separators may appear between ideographs.
	/// </summary>
	public static bool IsChinese(string str)
	{
		foreach (char ch in str)
		{
			if (IsCjkIdeograph(ch)) { continue; }
			if (char.IsSeparator(ch)) { continue; }
			return false;
		}
		return true;
	}

	/**
	 * strに漢字が含まれているか
	 */
	public static bool ContainsChinese(string str)
	{
		foreach (char ch in str)
		{
			if (IsCjkIdeograph(ch)) { return true; }
		}
		return false;
	}
	
	/// <summary>
	/// 疑問符かどうか
	/// </summary>
	public static bool IsQuestionMark(char ch)
	{
		// Matches both the ASCII question mark and the full-width one.
		return ch == '\x003F' || ch == '\xFF1F';
	}
}
