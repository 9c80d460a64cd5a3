using Xunit;

public class StartTests
{
    [Fact]
    public void PreLoadPassesIntoTheLobbyWithTheSave()
    {
        Play.Boot();
        string shown = Play.Run("show");
        Assert.Equal("MainScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Contains("txt_IP: " + Global.pData.ip, shown);
        Assert.Contains("txt_name: Ezreal", shown);
    }
}
