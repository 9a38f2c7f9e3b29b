/*
 * Parses delimited text tables, by default tab-separated, one row at a time, turning cells into
 * strings, numbers, booleans, enums and vectors. Open or OpenString loads the text and positions
 * on the first data row. The typed Next methods then consume that row's cells left to right
 * through a shared column cursor, and NextRow moves on, skipping blank lines and lines starting
 * with #. ReadAll runs an action once per row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using HRBall.Common;
using Valvador;
using UnityEngine;

/**
 * RuntimeのTableDataを読むためのクラス
 * Spreadsheetから出力されるテキストデータを読む目的で実装。
 * タブ区切りを前提。
 * 行内のコメントアウトは非対応。先頭が#で始まる場合のみをコメント行と認識。
 * 空行はスキップされます。
 */
public class TableReader
{
	/// <summary>
	/// The default delimiter is a tab character.
	/// </summary>
	private const char defaultDelim = '	';
	/// <summary>
	/// A cell equal to this marker, or an empty cell, reads as null.
	/// </summary>
	private const string defaultNullValue = "-";
	/// <summary>
	/// A cell holding only this marker repeats the previous cell of the same row.
	/// </summary>
	private const string equal = "=";
	private const string comment = "#";
	private readonly char delim;
	private readonly string nullValue;

	private StringReader reader;
	/// <summary>
	/// columns holds the current row's cells, and column is the index of the next cell to read.
	/// prevColumn is the last cell read, kept for the repeat marker.
	/// </summary>
	private string[] columns;
	private string prevColumn;
	private int numLine;
	private int column;

	public TableReader() : this(defaultDelim, defaultNullValue)
	{
	}

	public TableReader(char delim, string nullValue)
	{
		this.delim = delim;
		this.nullValue = nullValue;
	}

	public bool IsNullValue(string value)
	{
		// With the defaults, both "" and "-" count as null.
		return value.Length == 0 || value.Equals(nullValue);
	}
	/**
	 * 指定したAssetからDataを読み込む
	 * 
	 * @param resourcePath TableDataファイルが含まれるResourceパス
	 * @return 成功したらtrue
	 */
	public bool Open(string resourcePath)
	{
		return OpenString(SingletonMonoBehaviour<TextAssetLoader>.Instance.LoadString(resourcePath));
	}

	/**
	 * 指定した文字列からDataを読み込む
	 */
	public bool OpenString(string str)
	{
		// Replaces any previous input and loads the first data row, so a true result means that
		// row is ready to read and false means the input has no data rows.
		reader = new StringReader(str);
		return NextRow();
	}

	/**
	 * 次の行を読む
	 */
	public bool NextRow()
	{
		// Starting from an empty line makes the loop run at least once. Blank and comment lines
		// are read past but still counted in numLine, so a first data row on the third physical
		// line leaves numLine at 3.
		var line = string.Empty;
		prevColumn = null;
		column = 0;
		columns = null;
		while (line.Length == 0)
		{
			line = reader.ReadLine();
			if (line == null)
			{
				// At end of input columns stays null, which IsEndOfTable reports.
				return false;
			}
			numLine++;
			line = line.Trim();
			if (line.Length > 0 && line.StartsWith(comment))
			{
				// コメント
				line = string.Empty;
			}
		}
		// Cells are not trimmed here; NextString trims each one as it reads it.
		columns = line.Split(delim);
		return true;
	}

	public bool IsEndOfTable { get { return columns == null; } }
	public bool IsEndOfLine { get { return columns == null || columns.Length <= column; } }


	/**
	 * 現在読んでいる行数を返す。
	 */
	public int NumberOfLine { get { return numLine; } }

	public string NextString()
	{
		if (column >= columns.Length)
		{
			throw new TableReaderException(numLine, column, "No more columns.");
		}
		var str = columns[column++].Trim();
		// For cells "5", "=", "=" all three return "5", because prevColumn is not updated on a
		// repeat. A row's leading "=" has no previous cell and comes back as text. prevColumn
		// holds the raw trimmed value, so "=" after "-" returns "-".
		if (str.Equals(equal) && prevColumn != null)
		{
			return prevColumn;
		}
		prevColumn = str;
		return IsNullValue(str) ? string.Empty : str;
	}

	public List<string> NextStringList(char separater)
	{
		var str = NextString();
		// A null cell gives null, not an empty list.
		if (IsNullValue(str))
		{
			return null;
		}
		var list = new List<string>();
		foreach (string s in str.Split(separater))
		{
			list.Add(s.Trim());
		}
		return list;
	}

	public double NextDouble(double defaultValue = 0.0)
	{
		var str = NextString();
		if (IsNullValue(str))
		{
			return defaultValue;
		}
		// A trailing % scales the number by 0.01, so "12.5%" gives 0.125. InvariantCulture makes
		// "." the decimal point.
		if (str.EndsWith("%"))
		{
			return Double.Parse(str.Substring(0, str.Length - 1), CultureInfo.InvariantCulture) * 0.01;
		}
		return Double.Parse(str, CultureInfo.InvariantCulture);
	}

	public double[] NextDoubleArray(int length)
	{
		var result = new double[length];
		for (var i = 0; i < length; i++)
		{
			result[i] = NextDouble();
		}
		return result;
	}

	public float NextFloat(float defaultValue = 0f)
	{
		var str = NextString();
		if (IsNullValue(str))
		{
			return defaultValue;
		}
		if (str.EndsWith("%"))
		{
			return float.Parse(str.Substring(0, str.Length - 1), CultureInfo.InvariantCulture) * 0.01f;
		}
		return float.Parse(str, CultureInfo.InvariantCulture);
	}

	public float[] NextFloatArray(int length)
	{
		var result = new float[length];
		for (var i = 0; i < length; i++)
		{
			result[i] = NextFloat();
		}
		return result;
	}

	public int NextInt()
	{
		return int.Parse(NextString());
	}

	public int[] NextIntArray(int length)
	{
		var result = new int[length];
		for (var i = 0; i < length; i++)
		{
			result[i] = NextInt();
		}
		return result;
	}

	public List<int> NextIntList(char separater)
	{
		var str = NextString();
		if (IsNullValue(str))
		{
			return null;
		}
		var list = new List<int>();
		foreach (var s in str.Split(separater))
		{
			list.Add(int.Parse(s.Trim()));
		}
		return list;
	}

	public bool NextBool()
	{
		var str = NextString();
		if (IsNullValue(str))
		{
			return false;
		}
		// Case is ignored. Y, O and true are true; N, X, false and any other text are false.
		if (str.Equals("Y", StringComparison.CurrentCultureIgnoreCase))
		{
			return true;
		}
		if (str.Equals("O", StringComparison.CurrentCultureIgnoreCase))
		{
			return true;
		}
		if (str.Equals("true", StringComparison.CurrentCultureIgnoreCase))
		{
			return true;
		}
		if (str.Equals("N", StringComparison.CurrentCultureIgnoreCase))
		{
			return false;
		}
		if (str.Equals("X", StringComparison.CurrentCultureIgnoreCase))
		{
			return false;
		}
		if (str.Equals("false", StringComparison.CurrentCultureIgnoreCase))
		{
			return false;
		}
		return false;
	}

	public bool[] NextBoolArray(int length)
	{
		var result = new bool[length];
		for (var i = 0; i < length; i++)
		{
			result[i] = NextBool();
		}
		return result;
	}


	public T NextEnum<T>()
	{
		// Enum.Parse is case-sensitive here and throws on a name the enum does not define.
		return (T)Enum.Parse(typeof(T), NextString());
	}

	public T? NextNullableEnum<T>() where T : struct
	{
		var str = NextString();
		if (IsNullValue(str))
		{
			return null;
		}
		return (T)Enum.Parse(typeof(T), str);
	}

	public T[] NextEnumArray<T>(int length)
	{
		var result = new T[length];
		for (var i = 0; i < length; i++)
		{
			result[i] = NextEnum<T>();
		}
		return result;
	}

	public List<T> NextEnumList<T>(char separater)
	{
		var str = NextString();
		if (IsNullValue(str))
		{
			return null;
		}
		var list = new List<T>();
		foreach (var s in str.Split(separater))
		{
			list.Add((T)Enum.Parse(typeof(T), s.Trim()));
		}
		return list;
	}

	public Vector3 NextVector3()
	{
		// Arguments are evaluated left to right, so three consecutive cells become x, y and z.
		return new Vector3(NextFloat(), NextFloat(), NextFloat());
	}

	/**
	 * 指定数の列をスキップする
	 */
	public void SkipColumns(int count)
	{
		while (count-- > 0)
		{
			NextString();
		}
	}

	/**
	 * 指定したAssetのTableで、すべてのデータを読み込む。
	 * @param resourcePath assetのパス
	 * @param action 各行を処理するactionクラス
	 */
	public static void ReadAll(string resourcePath, Action<TableReader> action)
	{
		// The action also runs on the first row, which Open loads. NextRow advances however many
		// cells the action consumed.
		var reader = new TableReader();
		if (reader.Open(resourcePath))
		{
			do
			{
				action(reader);
			} 
			while (reader.NextRow());
		}
	}
}
