/*
 * Client operating system kinds; UNKNOWN is pinned to 0, so an unset value reads as UNKNOWN.
 */
namespace HRBall.DataModel
{ 
	public enum OsType {
		UNKNOWN = 0,
		ANDROID,
		IOS
 	}
}
