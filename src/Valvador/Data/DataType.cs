/*
 * Resolves type names. C# keyword aliases such as "int" come from a fixed table. Any other name
 * goes through Type.GetType, retried with ",Assembly-CSharp" appended so script types resolve
 * without an assembly name.
 */
using System;
using System.Collections.Generic;

namespace Valvador.Data {
public static class DataType {
	
	static Dictionary<string, Type> types;
	
	static DataType() {
		types = new Dictionary<string, Type>();
		types.Add("string", typeof(string));
		types.Add("bool", typeof(bool));
		types.Add("sbyte", typeof(sbyte));
		types.Add("byte", typeof(byte));
		types.Add("short", typeof(short));
		types.Add("ushort", typeof(ushort));
		types.Add("int", typeof(int));
		types.Add("uint", typeof(uint));
		types.Add("long", typeof(long));
		types.Add("ulong", typeof(ulong));
		types.Add("char", typeof(char));
		types.Add("float", typeof(float));
		types.Add("double", typeof(double));
		types.Add("decimal", typeof(decimal));
	}
	
	public static Type GetType(string typeName) {
		Type type = null;
		// Null or empty names return null.
		if (!string.IsNullOrEmpty(typeName) && !types.TryGetValue(typeName, out type)) {
			type = Type.GetType(typeName);
			if (type == null) {
				type = Type.GetType(typeName + ",Assembly-CSharp");
			}
		}
		return type;
	}
	
}

}
