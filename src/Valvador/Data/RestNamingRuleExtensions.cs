/*
 * Converts path text between camelCase data names and lower-hyphen URL names; any other rule
 * returns the text unchanged.
 */
using System.Text;

namespace Valvador.Data {

public static class RestNamingRuleExtensions {
	
	/// <summary>
	/// A hyphen goes before an uppercase letter only after a lowercase letter or digit, so
	/// "avatarURL" becomes "avatar-url".
	/// </summary>
	public static string ToUrlPath(this RestNamingRules rule, string dataPath) {
		if (rule == RestNamingRules.LowerHyphen) {
			var ret = new StringBuilder();
			var p = '\0';
			foreach(var c in dataPath) {
				if (char.IsUpper(c)) {
					if (char.IsLower(p) || char.IsDigit(p)) {
						ret.Append('-');
					}
					ret.Append(char.ToLower(c));
				} else {
					ret.Append(c);
				}
				p = c;
			}
			return ret.ToString();
		}
		return dataPath;
	}
	
	/// <summary>
	/// Hyphens are dropped and a lowercase letter after one is capitalized: "avatar-url" becomes
	/// "avatarUrl", so "avatarURL" does not come back unchanged.
	/// </summary>
	public static string ToDataPath(this RestNamingRules rule, string urlPath, bool camelCase = true) {
		if (rule == RestNamingRules.LowerHyphen) {
			var ret = new StringBuilder();
			var p = '\0';
			foreach(var c in urlPath) {
				if (c != '-') {
					if (char.IsLower(c) && p == '-') {
						ret.Append(char.ToUpper(c));
					} else {
						ret.Append(c);
					}
				}
				p = c;
			}
			return ret.ToString();
		}
		return urlPath;
	}

}

}
