/*
 * Maps between data paths and REST API paths for one data type. The type's own RestBindAttribute
 * supplies the default hosts, naming rule and POST content type. Attributes on its fields and
 * properties give members their own paths and optionally their own hosts, and SetApiPath adds
 * paths for members without attributes. ToApiPath and ToUrl build outgoing URLs, while ToDataPath
 * maps a response URI back to a data path by longest prefix.
 */
using System;
using System.Collections.Generic;

namespace Valvador.Data {
public class RestBinding {
	
	RestBindAttribute rootRestBind;
	Dictionary<string, RestBindAttribute> restBinds = new Dictionary<string, RestBindAttribute>();
	Dictionary<string, string> restPaths = new Dictionary<string, string>();

	public RestBinding(Type type) {
		RestNamingRule = RestNamingRules.None;
		PostContentType = PostContentTypes.Json;
		if (type != null) {
			// Only the first attribute is used; with none, the rule stays None and content stays
			// JSON.
			object[] attrs = type.GetCustomAttributes(typeof(RestBindAttribute), true);
			if (attrs.Length > 0) {
				rootRestBind = attrs[0] as RestBindAttribute;
				PostContentType = rootRestBind.PostContentType;
				RestNamingRule = rootRestBind.NamingRule;
			}

			const System.Reflection.BindingFlags binding =
				System.Reflection.BindingFlags.Public |
					System.Reflection.BindingFlags.NonPublic |
						System.Reflection.BindingFlags.Instance |
							System.Reflection.BindingFlags.Static |
								System.Reflection.BindingFlags.FlattenHierarchy;
			foreach (var p in type.GetProperties(binding)) {
				attrs = p.GetCustomAttributes(typeof(RestBindAttribute), true);
				if (attrs.Length > 0) {
					restBinds[p.Name] = attrs[0] as RestBindAttribute;
				}
			}
			// Fields are read after properties, so a field overrides a property of the same name.
			foreach (var f in type.GetFields(binding)) {
				attrs = f.GetCustomAttributes(typeof(RestBindAttribute), true);
				if (attrs.Length > 0) {
					restBinds[f.Name] = attrs[0] as RestBindAttribute;
				}
			}
		}
	}

	public RestNamingRules RestNamingRule { get; private set; }
	public PostContentTypes PostContentType { get; private set; }
	
	void ValidatePath(string path) {
		if (!path.StartsWith("/")) {
			throw new ArgumentException("Invalid path : " + path);
		}
	}
	
	/// <summary>
	/// Throws for members with an attribute, so they cannot be remapped here.
	/// </summary>
	public void SetApiPath(string memberName, string apiPath) {
		if (restBinds.ContainsKey(memberName)) {
			throw new Exception("Rest binded member");
		}
		restPaths[memberName] = apiPath;
	}
	
	/// <summary>
	/// With the LowerHyphen rule and no member mapping, "/userProfile/avatarUrl" takes root
	/// "userProfile", maps it to "/user-profile", converts the rest "/avatarUrl" to "/avatar-url"
	/// and returns "/user-profile/avatar-url". A member attribute without hosts only supplies the
	/// path. One with hosts replaces the root binding and must have a path. SetApiPath paths are
	/// used as given.
	/// </summary>
	public string ToApiPath(string dataPath) {
		ValidatePath(dataPath);
		var root = dataPath.Split('/')[1];
		var restBind = rootRestBind;
		string memberPath = null;
		if (restBinds.ContainsKey(root)) {
			var member = restBinds[root];
			if (string.IsNullOrEmpty(member.Http) && string.IsNullOrEmpty(member.Https)) {
				memberPath = member.Path;
			} else {
				if (string.IsNullOrEmpty(member.Path)) {
					throw new Exception("No api path : " + dataPath);
				}
				restBind = member;
				memberPath = member.Path;
			}
		} else if (restPaths.ContainsKey(root)) {
			memberPath = restPaths[root];
		} else {
			memberPath = RestNamingRule.ToUrlPath("/" + root);
		}
		// Throws when the chosen binding has no host, even if a path was found.
		if (restBind == null || (string.IsNullOrEmpty(restBind.Http) && string.IsNullOrEmpty(restBind.Https))) {
			throw new Exception("Not rest binded : " + dataPath);
		}
		return memberPath.TrimEnd('/') + RestNamingRule.ToUrlPath(dataPath.Substring(1 + root.Length));
	}
	
	public string ToUrl(string apiPath) {
		if (rootRestBind == null) {
			throw new Exception("Not rest binded");
		}
		// HTTPS is used whenever an HTTPS host is set. The base path loses trailing slashes before
		// apiPath is appended.
		var useHttp = string.IsNullOrEmpty(rootRestBind.Https);
		return (useHttp ? "http" : "https") + "://" + (useHttp ? rootRestBind.Http : rootRestBind.Https) + (rootRestBind.Path ?? string.Empty).TrimEnd('/') + apiPath;
	}
	
	/// <summary>
	/// True when the URI's host and port equal the binding's host for the same scheme. A null
	/// binding, or one with no hosts, yields defaultValue.
	/// </summary>
	bool RestBindContains(RestBindAttribute restBind, Uri uri, bool defaultValue) {
		if (restBind != null) {
			var hasHttp = !string.IsNullOrEmpty(restBind.Http);
			var hasHttps = !string.IsNullOrEmpty(restBind.Https);
			if (hasHttp || hasHttps) {
				Uri restUri;
				if (uri.Scheme == "https") {
					if (!hasHttps) {
						return false;
					}
					restUri = new Uri("https://" + restBind.Https);
				} else {
					if (!hasHttp) {
						return false;
					}
					restUri = new Uri("http://" + restBind.Http);
				}
				return uri.Host == restUri.Host && uri.Port == restUri.Port;
			}
		}
		return defaultValue;
	}
	
	/// <summary>
	/// Suppose "userProfile" is mapped to "/user-profile" by SetApiPath and the root binding
	/// matches the URI. Then "/user-profile/avatar-url" skips 13 characters and returns
	/// "/userProfile/avatarUrl". Attribute members without hosts, and SetApiPath entries, match
	/// only if the root binding matches the URI. Returns null when nothing matches. The remainder
	/// is always read as lower-hyphen, whatever RestNamingRule is.
	/// </summary>
	public string ToDataPath(Uri uri, string apiPath) {
		var longestApiPath = string.Empty;
		string name = null;
		var containsRestRootBind = false;
		if (rootRestBind != null) {
			containsRestRootBind = RestBindContains(rootRestBind, uri, false);
		}
		foreach (var member in restBinds) {
			var restBind = member.Value;
			var memberPath = restBind.Path;
			if (!string.IsNullOrEmpty(memberPath) && apiPath.StartsWith(memberPath) && memberPath.Length > longestApiPath.Length) {
				if (RestBindContains(restBind, uri, containsRestRootBind)) {
					longestApiPath = memberPath;
					name = member.Key;
				}
			}
		}
		if (containsRestRootBind) {
			foreach (var memberPath in restPaths) {
				var memberApiPath = memberPath.Value;
				if (!string.IsNullOrEmpty(memberApiPath) && apiPath.StartsWith(memberApiPath) && memberApiPath.Length > longestApiPath.Length) {
					longestApiPath = memberApiPath;
					name = memberPath.Key;
				}
			}
		}
		if (name == null) {
			return null;
		}
		// The substring skips the matched API path prefix of the member.
		return "/" + name + RestNamingRules.LowerHyphen.ToDataPath(apiPath.Substring(longestApiPath.TrimEnd('/').Length));
	}

}

}
