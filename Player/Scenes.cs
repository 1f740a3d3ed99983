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
		"WFXDemoScene",
		// demo scenes of the store and alert plug-ins
		"InAppDemoScene", "AlertDemoScene",
	};

	public static void Register()
	{
		foreach (string name in names)
		{
			string[] files = name.StartsWith("GamePlayScene") ? new[] { "GamePlayScene", "World" } : new[] { name };
			Engine.RegisterScene(name, () => Build(files));
		}
	}

	/// <summary>Builds one scene from one or more XML files (their root objects together).</summary>
	static void Build(string[] files)
	{
		XElement scene = new XElement("Scene");
		foreach (string file in files)
			using (Stream s = typeof(Scenes).Assembly.GetManifestResourceStream("Scenes." + file + ".xml"))
				if (s != null) scene.Add(XElement.Load(s).Elements());
		Resources.Build(scene);
	}
}
