using UnityEngine;

// Level 1, "MainGame": the bear's world (MainGameWorld.cs) and the menus (MainGameGUI.cs), then
// the references from the world into the menus.
public static partial class MainGameScene
{
	public static void Build()
	{
		BuildWorld();
		BuildGUI();
		WireWorld();
	}
}
