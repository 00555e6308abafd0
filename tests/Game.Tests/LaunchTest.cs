using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LaunchTest : GameTest
{
    [Fact]
    public void Smoke()
    {
        Assert.NotNull(Data);
    }
}
