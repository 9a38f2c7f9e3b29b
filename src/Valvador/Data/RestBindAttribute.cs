/*
 * Describes where a class or member is served: HTTP and HTTPS hosts, a base path, a naming rule
 * and a POST content type. Hosts can be set as literals, or read on each access from public static
 * fields or properties named on another type.
 */
using UnityEngine;
using System;
using System.Reflection;

namespace Valvador.Data {

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
public class RestBindAttribute : Attribute {
	
	RestNamingRules namingRule;
	
	string http;
	string https;
	FieldInfo httpField;
	PropertyInfo httpProperty;
	FieldInfo httpsField;
	PropertyInfo httpsProperty;
	PostContentTypes postContentType = PostContentTypes.Json;
	
	public RestBindAttribute() {
	}
	
	/// <summary>
	/// A field of that name is tried first, then a property; GetField and GetProperty without flags
	/// find only public members.
	/// </summary>
	public RestBindAttribute(Type delegateType, string httpName, string httpsName) {
		if (!string.IsNullOrEmpty(httpName)) {
			httpField = delegateType.GetField(httpName);
			if (httpField == null) {
				httpProperty = delegateType.GetProperty(httpName);
			}
		}
		if (!string.IsNullOrEmpty(httpsName)) {
			httpsField = delegateType.GetField(httpsName);
			if (httpsField == null) {
				httpsProperty = delegateType.GetProperty(httpsName);
			}
		}
	}
	
	public string Http {
		get {
			// A literal value wins over the reflected one; with neither set the result is null.
			if (!string.IsNullOrEmpty(http)) {
				return http;
			}
			if (httpField != null) {
				return (string)httpField.GetValue(null);
			}
			if (httpProperty != null) {
				return (string)httpProperty.GetValue(null, null);
			}
			return null;
		}
		set {
			http = value;
		}
	}
	
	public string Https {
		get {
			if (!string.IsNullOrEmpty(https)) {
				return https;
			}
			if (httpsField != null) {
				return (string)httpsField.GetValue(null);
			}
			if (httpsProperty != null) {
				return (string)httpsProperty.GetValue(null, null);
			}
			return null;
		}
		set {
			https = value;
		}
	}

	public string Path { get; set; }
	public PostContentTypes PostContentType {
		get {
			return postContentType;
		}
		set {
			postContentType = value;
		}
	}
	
	public RestNamingRules NamingRule {
		get {
			return namingRule;
		}
		set {
			namingRule = value;
		}
	}
	

}

}
