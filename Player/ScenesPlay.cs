// The scene table's play scene, MainPlayScene: the board, the shooter, the panels and the prefabs its scripts use.
using System;
using UnityEngine;

public static partial class Scenes
{
	static void MainPlayScene()
	{
	}
}
