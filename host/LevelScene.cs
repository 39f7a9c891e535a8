// The level scene "Game10COllisionIn", built in code.
using UnityEngine;

static partial class Scenes
{
	static void LevelScene()
	{
	}
}
