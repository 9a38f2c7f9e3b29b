/*
 * Declares a callback that reports a member, whether it has a value, and the value, plus a
 * per-object accessor contract.
 */
using System;

namespace Valvador.Data
{
	public delegate void DataMemberDelegate(DataMember dataMember, bool hasValue, object value);
	
	public interface IDataMemberAccessor
	{
		Type Type { get; }
		object GetValue(object obj);
		void SetValue(object obj, object value);
		bool Remove(object obj);
		bool Exists(object obj);
	}
}
