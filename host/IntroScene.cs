using Valvador.Data;

namespace HRBall.Host
{
	/// <summary>
	/// Builds the root objects of the first scene, "Intro", as the scene file would: the DataSource that
	/// holds the game's data tree, with its serialized type name set before it wakes. The "UI Root"
	/// (HRBallUIManager showing DownloadView) comes from UIRoots; the singletons the code reaches
	/// through Instance make themselves.
	/// </summary>
	public static class IntroScene
	{
		public static void Build()
		{
			InGameScene.Root<DataSource>("DataSource", null, "typeName", "CommonData");
		}
	}
}
