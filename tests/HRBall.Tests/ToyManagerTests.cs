using WELVIVIK;
using Xunit;

namespace HRBall.Tests
{
	public class ToyManagerTests
	{
		[Fact]
		public void LoginReachesItsListenersResultWithAToken()
		{
			NPListener listener = ToyManager.Instance.ToyLogin(NPLoginType.NPLoginTypeGuest);

			Assert.True(listener.IsDone);
			Assert.Equal(NPRequestTypeTag.NPRequestTypeLogin, listener.Result.requestTag);
			Assert.Equal(0, listener.Result.resultJson["errorCode"].AsInt);
			Assert.NotEqual("", listener.Result.resultJson["result"]["npToken"].Value);
		}
	}
}
