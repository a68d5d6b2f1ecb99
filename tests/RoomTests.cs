using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests : GameTest
{
    [Fact]
    public void EnterRoomFishSwim()
    {
        LoginAsGuest();
        GameCenter.GotoGameScene(SceneDetailType.PVENewbie);
        GameScene();
        Reach(() => GameCenter.FM.GetAllAliveFish().Length > 0);
        FishControl fish = GameCenter.FM.GetFish(GameCenter.FM.GetAllAliveFish()[0]);
        Vector3 at = fish.transform.position;
        Frames(30);
        Assert.NotEqual(at, fish.transform.position);
    }
}
