/*
 * Declares typed public and untyped internal exporter and importer delegates, plus a dictionary
 * contract that reports an element type for each key.
 */
using System;

namespace Valvador.LitJson
{
	public delegate void ExporterFunc<T>(T obj, JsonWriter writer);
	internal delegate void ExporterFunc(object obj, JsonWriter writer);
	
	public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
	internal delegate object ImporterFunc(object input);
	
	public interface IVariantTypeDictionary
	{
		Type GetElementType(object key);
	}
}
