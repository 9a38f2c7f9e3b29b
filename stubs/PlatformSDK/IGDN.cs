// Stands in for the SDK's user-id registration (IGDN), which the sign-in hands the user id: it
// keeps the id.
namespace WELVIVIK
{
	public partial class IGDN
	{
		public static readonly IGDN Instance = new IGDN();

		public string uid;

		public void SetUid(string uid)
		{
			this.uid = uid;
		}
	}
}
