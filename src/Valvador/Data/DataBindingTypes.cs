/*
 * Declares three binding kinds and the contract for a data binding: read a value, bind a typed
 * callback, unbind and rebind.
 */
using System;
using UnityEngine;

namespace Valvador.Data
{
	public enum DataBindingTypes
	{
		DataPath,
		DataType,
		DataRedirection
	}
	
	public interface IDataBinding
	{
		bool TryGetValue(out object value);
		bool Bind<T>(Component comp, Action<T> callback);
		void Unbind();
		void RebindRelativePath(Component comp, DataBinder parent);
	}
}
