using System.IO;
using Xunit;

namespace Game.Tests
{
    public class StartupTests : PlayerTest
    {
        [Fact]
        public void FirstRunGetsPortListUserDbAwardsAndOpensLoginPage()
        {
            StartGame();
            Run("wait 5");
            Assert.True(Scene == "LoginPage", string.Join("\n", Game.Log));
            Assert.True(File.Exists(Config.UserDbFile));
            Assert.NotEmpty(Directory.GetFiles(Config.AwardAssestPath));
        }
    }
}
