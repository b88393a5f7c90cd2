using Xunit;

namespace Assets.Tests
{
	public class SmokeTest : EngineTest
	{
		[Fact]
		public void LogoGoesToTitleMenu()
		{
			Load("Logo");
			Run("wait 12");
			Assert.Equal("TitleMenu", UnityEngine.SceneManagement.SceneManager.ActiveSceneName);
		}
	}
}
