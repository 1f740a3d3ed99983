// Stands in for the editor-made scenes: each scene the code loads by name is built from
// Scenes/<name>.xml (the Resources XML form, a Scene element holding the root objects), wired
// as the editor would. The build index is the order of registration.
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

public static class Scenes
{
	static readonly string[] names =
	{
		"FirstScene", "MainMenuScene", "SelectCharacterScene", "SelectModeScene", "MapSelectScene",
		"MapsScene", "MissionSelectScene", "ProfileScene",
		"GamePlayScene1", "GamePlayScene2", "GamePlayScene3", "GamePlayScene4", "GamePlayScene5", "GamePlayScene6",
	};

	public static void Register()
	{
		foreach (string name in names)
		{
			string file = name.StartsWith("GamePlayScene") ? "GamePlayScene" : name;
			Engine.RegisterScene(name, () => Build(file));
		}
	}

	static void Build(string file)
	{
		using (Stream s = typeof(Scenes).Assembly.GetManifestResourceStream("Scenes." + file + ".xml"))
			Resources.Build(XElement.Load(s));
	}
}
