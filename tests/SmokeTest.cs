using Xunit;
namespace MelsaVo.Tests
{
    public class SmokeTest
    {
        [Fact]
        public void Runs() => Assert.DoesNotContain("exception", PlayerRun.Run(PlayerRun.NewSave(), "look\nquit\n"));
    }
}
