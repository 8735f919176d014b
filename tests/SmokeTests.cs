using Xunit;
public class SmokeTests
{
	[Fact]
	public void FirstLaunchShowsTheStory()
	{
		using (Play p = new Play())
		{
			p.Wait(5);
			Assert.NotNull(Play.Find<VSMsgBoxStory>());
		}
	}
}
