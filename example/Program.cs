// The host's part of Battle Sheep: what the Unity player and the scene files did, and no more.
// Registers the scenes "load" and "game_iPad", built from the game's own classes with blank placeholder art
// named after its fields, starts "load", then reads commands from standard input, one a line, and plays frames:
//   tap X Y | touch X Y | release | key escape|return | wait SECONDS | show     (X, Y: viewport 0..1, y up)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	public static void Main()
	{
		// Scenes must be in Player.scenes before LoadLevel, which calls the stored builder by
		// name; a name never registered makes the dictionary indexer throw KeyNotFoundException.
		Register();
		Player.LoadLevel("load");
		string line;
		while (!Player.quit && (line = System.Console.ReadLine()) != null) Run(line, System.Console.Out);
	}

	public static void Register()
	{
		Player.scenes["load"] = () => Make("load", null, typeof(load));
		Player.scenes["game_iPad"] = BuildGame;
	}

	public static void Run(string command, TextWriter output)
	{
		// Blank lines and runs of spaces give no words and are ignored; a command missing its
		// arguments, such as "key" alone, throws IndexOutOfRangeException when words[1] is read.
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			// A tap spans two frames: the first sees the touch as Began, the second sees it as
			// Ended, and Input.NextFrame then drops it. A plain touch keeps the finger down, so
			// later frames see it as Stationary until a release.
			case "tap": Press(words); Player.Frame(); Input.ReleaseTouch(); Player.Frame(); break;
			case "touch": Press(words); Player.Frame(); break;
			case "release": Input.ReleaseTouch(); Player.Frame(); break;
			// The key name goes to GetKeyDown as given and counts for this one frame only, since
			// Input.NextFrame clears the keys.
			case "key": Input.PressKey(words[1]); Player.Frame(); break;
			case "wait":
				// Seconds become whole frames: with the fixed deltaTime of 1/30, wait 6 gives 180
				// frames and wait 0.01 rounds 0.3 down to no frame at all.
				int frames = (int)Math.Round(Number(words[1]) / Time.deltaTime);
				// Stops early once Application.Quit has set Player.quit, so no further frame of
				// this wait is played.
				for (int i = 0; i < frames && !Player.quit; i++) Player.Frame();
				break;
			case "show": Show(output); break;
			default: output.WriteLine("unknown command: " + command); break;
		}
	}

	/// <summary>
	/// Uses the invariant culture, so "0.5" reads the same whatever the machine's locale; text that
	/// is not a number throws FormatException.
	/// </summary>
	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Viewport fractions become pixels on the 1024 by 768 screen: tap 0.5 0.25 presses at (512,
	/// 192), counted from the bottom left.
	/// </summary>
	static void Press(string[] words) { Input.PressTouch(new Vector2(Number(words[1]) * Screen.width, Number(words[2]) * Screen.height)); }

	// What the screen shows: GUI textures and texts (with font and material), what OnGUI drew last frame, the camera,
	// the rendered objects, and what is heard.
	static void Show(TextWriter o)
	{
		o.WriteLine("screen");
		// Scene() leaves out objects made into assets, so prefabs are never listed; inactive
		// objects are skipped too.
		foreach (GameObject g in Player.Scene().Where(g => g.active))
		{
			GUITexture texture = g.guiTexture;
			if (texture && texture.enabled) o.WriteLine("  texture {0} {1} at {2}", g.name, texture.texture, texture.GetScreenRect());
			GUIText text = g.guiText;
			if (text && text.enabled) o.WriteLine("  text {0} \"{1}\" font {2}{3} at {4}", g.name, text.text, text.font, text.material ? " material " + text.material : "", text.GetScreenRect());
			Renderer r = g.renderer;
			if (r && r.enabled) o.WriteLine("  object {0} {1} {2} {3}", Path(g.transform), g.transform.position, r.sharedMaterial, r.sharedMaterial.mainTexture);
			AudioSource a = g.audio;
			if (a && a.isPlaying) o.WriteLine("  audio {0} {1} volume {2:0.000}", Path(g.transform), a.clip, a.volume);
		}
		// Player.drawn holds what OnGUI drew during the last frame played.
		foreach (string drawn in Player.drawn) o.WriteLine("  gui " + drawn);
		Camera camera = Camera.main;
		if (camera) o.WriteLine("  camera {0} looking {1}", camera.transform.position, camera.transform.forward);
		o.WriteLine("end");
	}

	/// <summary>
	/// Gives names from the root down, joined by slashes, as in sheep/legs.
	/// </summary>
	static string Path(Transform t) { return t.parent ? Path(t.parent) + "/" + t.gameObject.name : t.gameObject.name; }

	static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		var g = new GameObject(name);
		if (parent) g.transform.parent = parent.transform;
		foreach (Type type in components) g.AddComponent(type);
		// Each object with a renderer gets its own material named after the object; show prints
		// these names, and the day-night item takes the ground's material.
		if (g.renderer) g.renderer.sharedMaterial = new Material { name = name };
		return g;
	}

	static T Get<T>(GameObject g) where T : Component { return (T)g.GetComponent(typeof(T)); }

	// Blank placeholder art for every empty Texture, Material, Font and AudioClip field, named after the field.
	static T Fill<T>(T target)
	{
		foreach (FieldInfo f in target.GetType().GetFields().Where(f => f.GetValue(target) == null))
		{
			// An array field is filled by its element type, and the match is exact, so a field
			// typed as a subclass such as Texture2D is left empty.
			Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
			Func<string, UnityEngine.Object> make =
				type == typeof(Texture) ? n => new Texture2D(32, 32) { name = n } :
				type == typeof(Material) ? n => new Material { name = n } :
				type == typeof(Font) ? n => new Font { name = n } :
				type == typeof(AudioClip) ? n => new AudioClip { name = n } : null;
			if (make == null) continue;
			if (!f.FieldType.IsArray) { f.SetValue(target, make(f.Name)); continue; }
			// Arrays get four items named with their index, tutorialPageTexture[0] to
			// tutorialPageTexture[3] for example; the menu tests rely on these names and on the
			// count of four.
			Array items = Array.CreateInstance(type, 4);
			for (int i = 0; i < items.Length; i++) items.SetValue(make(f.Name + "[" + i + "]"), i);
			f.SetValue(target, items);
		}
		return target;
	}

	static GameObject Asset(GameObject g) { Player.MakeAsset(g); return g; }

	/// <summary>
	/// Needs an AudioSource already on the object, which every caller adds first; sets the object's
	/// tag and gives its source a clip with the given name.
	/// </summary>
	static GameObject Sounding(GameObject g, string tag, string clip)
	{
		g.tag = tag;
		g.audio.clip = new AudioClip { name = clip };
		return g;
	}

	static Animation Clips(GameObject g)
	{
		var animation = Get<Animation>(g);
		foreach (string clip in new[] { "run", "stand", "take", "throw", "death" }) animation.AddClip(new AnimationClip { name = clip }, clip);
		return animation;
	}

	static void Wall(Vector3 position, Vector3 size)
	{
		var wall = Get<BoxCollider>(Make("wall", null, typeof(BoxCollider)));
		wall.transform.position = position;
		wall.size = size;
	}

	static void BuildGame()
	{
		Fill(Get<GameLogic>(Sounding(Make("GameLogic", null, typeof(AudioSource), typeof(GameLogic)), "Music", "music")));
		var gui = Fill(Get<BattleSheepGUIClass>(Sounding(Make("GUI", null, typeof(AudioSource), typeof(BattleSheepGUIClass)), "Sound", "click")));
		gui.textPrefab = Asset(Make("text", null, typeof(GUIText), typeof(GUILabelClass)));

		var prefabs = Get<Prefabs>(Make("Prefabs", null, typeof(Prefabs)));
		prefabs.barrierPrefabA = Get<BarrierClass>(Asset(Make("barrierA", null, typeof(BarrierClass), typeof(CapsuleCollider), typeof(Renderer))));
		prefabs.barrierPrefabB = Get<BarrierClass>(Asset(Make("barrierB", null, typeof(BarrierClass), typeof(CapsuleCollider), typeof(Renderer))));

		GameObject bomb = Sounding(Make("bomb", null, typeof(AudioSource), typeof(BombClass)), "Sound", "bomb");
		prefabs.bombPrefab = Fill(Get<BombClass>(bomb));
		prefabs.bombPrefab.body = Make("body", bomb, typeof(Renderer)).transform;
		prefabs.bombPrefab.shadow = Make("shadow", bomb, typeof(Renderer)).transform;
		// Asset comes after the body and shadow children are made, since MakeAsset walks the
		// children that exist at that moment and takes them out of the scene along with the bomb.
		Asset(bomb);

		GameObject sheep = Sounding(Make("sheep", null, typeof(AudioSource), typeof(CharacterController), typeof(SheepClass), typeof(SheepAnimClassNew)), "Sound", "sheep");
		Get<CharacterController>(sheep).radius = 0.4f;
		Make("sheep_skin", sheep, typeof(Renderer));
		Make("shadow", sheep, typeof(Renderer));
		prefabs.sheepPrefab = Fill(Get<SheepClass>(sheep));
		prefabs.sheepPrefab.anim = Get<SheepAnimClassNew>(sheep);
		prefabs.sheepPrefab.anim.hands = Clips(Make("hands", sheep, typeof(Animation)));
		prefabs.sheepPrefab.anim.legs = Clips(Make("legs", sheep, typeof(Animation)));
		Asset(sheep);

		GameObject bonus = Sounding(Make("bonus", null, typeof(AudioSource), typeof(BonusClass)), "Sound", "bonus");
		prefabs.bonusPrafab = Fill(Get<BonusClass>(bonus));
		prefabs.bonusPrafab.body = Make("body", bonus, typeof(Renderer));
		prefabs.bonusPrafab.shadow = Make("shadow", bonus, typeof(Renderer));
		Asset(bonus);

		prefabs.boomPrafab = Get<Boom>(Asset(Make("boom", null, typeof(Renderer), typeof(Boom), typeof(Billboard))));
		prefabs.sightPrefab = Asset(Make("sight", null, typeof(Renderer)));

		Fill(Get<Textures>(Make("Textures", null, typeof(Textures))));

		var dayNight = Get<DayNightSystem>(Make("DayNightSystem", null, typeof(DayNightSystem)));
		// The ground object stays in the scene, and its material is the one the day-night item
		// holds.
		dayNight.dayNightMaterials = new[] { Fill(new DayNightItem { material = Make("ground", null, typeof(Renderer)).renderer.sharedMaterial }) };
		dayNight.dayLight = Get<Light>(Make("dayLight", dayNight.gameObject, typeof(Light)));
		dayNight.nightLight = Get<Light>(Make("nightLight", dayNight.gameObject, typeof(Light)));

		GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(CameraClass));
		camera.tag = "MainCamera";
		camera.transform.position = CONST.defaultCameraPos;
		camera.transform.eulerAngles = CONST.defaultCameraRot;
		Make("Console", null, typeof(Console));

		// Four walls, each one unit thick and centred 8 units out on x or z, close the field: for
		// side -1 they span x from -8.5 to -7.5 and z from -8.5 to 8.5.
		foreach (int side in new[] { -1, 1 })
		{
			Wall(new Vector3(side * 8, 0, 0), new Vector3(1, 2, 17));
			Wall(new Vector3(0, 0, side * 8), new Vector3(17, 2, 1));
		}
	}
}
