using UnityEngine;
using Xunit;

[Collection("game in this process")]
public class LevelsTests
{
	[Fact]
	public void Stage1LoadsItsMapMissionAndStars()
	{
		Vars.curStage = 1;
		Vars.dungeon = false;
		Levels levels = new GameObject("Levels").AddComponent<Levels>();
		LevelData level = levels.GetLevel(1);
		Assert.NotNull(level);
		Assert.Equal(1, levels.Count);
		Assert.Equal("[\"SHOOT\",30,\"CLEAR\",1]", Vars.missionData);
		Assert.Equal("[1000,2000,3000]", Vars.starPoint);
		Assert.Equal(10, G.lastLine);
	}
}
