namespace Valvador.Android
{
	/// <summary>
	/// Android API levels (android.os.Build.VERSION_CODES), named with their number, for comparison
	/// with AndroidOsBuild.SDK_INT.
	/// </summary>
	public static class AndroidVersionCode
	{
		public const int JELLY_BEAN_MR2_18 = 18;
	}
}
