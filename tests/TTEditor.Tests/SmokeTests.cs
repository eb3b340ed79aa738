using TeletextMeddler;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SmokeTests
{
    [Fact]
    public void MainOpens()
    {
        using (var m = new Main())
        {
            m.Show();
            Assert.True(m.Viewer.Blank);
        }
    }
}
