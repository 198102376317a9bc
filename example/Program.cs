// The start: does the engine's and the editor's part for a scene with every script, through the
// stand-in in stubs/. Everything it prints is computed by the scripts.
using System;
using System.IO;
using UnityEngine;

// Billboard: it turns towards the main camera about the vertical axis only.
GameObject camera = new GameObject ("Main Camera");
camera.tag = "MainCamera";
camera.AddComponent<Camera> ();
BillboardObj billboard = new GameObject ("billboard").AddComponent<BillboardObj> ();
camera.transform.position = new Vector3 (0, 5, 10);
Engine.Frame (0.1f);
Console.WriteLine ("billboard up, camera at " + camera.transform.position + ": " + billboard.transform.up);
camera.transform.position = new Vector3 (-10, -3, 0);
Engine.Frame (0.1f);
Console.WriteLine ("billboard up, camera at " + camera.transform.position + ": " + billboard.transform.up);

// Crosshair: drawn once at the centre of the screen.
Crosshair crosshair = new GameObject ("crosshair").AddComponent<Crosshair> ();
crosshair.crossTex2d = new Texture2D (33, 33);
Engine.Frame (0.1f);
crosshair.gameObject.SetActive (false);

// Button: a click switches to the Rift menu, which starts hidden.
GameObject normMenu = new GameObject ("normal menu");
normMenu.tag = "normmenu";
GameObject riftMenu = new GameObject ("rift menu");
riftMenu.tag = "riftmenu";
riftMenu.SetActive (false);
GameObject events = new GameObject ("events");
events.AddComponent<GuiEvent> ();
UIButtonActivate button = new GameObject ("button").AddComponent<UIButtonActivate> ();
button.target = events;
button.actionMethod = "Switch2Rift";
button.gameObject.SendMessage ("OnClick");
Console.WriteLine ("after the click: normmenu active " + normMenu.activeSelf + ", riftmenu active " + riftMenu.activeSelf);

// Dialog labels, set as the editor would.
DialogGUI dialog = new GameObject ("dialog").AddComponent<DialogGUI> ();
dialog.uiName = dialog.gameObject.AddComponent<UILabel> ();
dialog.description = dialog.gameObject.AddComponent<UILabel> ();
dialog.Text = dialog.gameObject.AddComponent<UILabel> ();
Console.WriteLine ("dialog labels set: " + (dialog.uiName != null && dialog.description != null && dialog.Text != null));

// Music: a playlist of two clips, then an effect, a one-time clip, volume and stop.
AudioHandler audio = AudioHandler.Instance;
audio.changeTime = 1;
audio.SetAudioTracks (new AudioClip[] { AudioClip.Create ("track 0", 3 * 44100, 2, 44100, false), AudioClip.Create ("track 1", 4 * 44100, 2, 44100, false) });
for (int i = 0; i < 70; i++) Engine.Frame (0.1f);
PrintAudio ("after 7 s");
audio.PlayEffect (AudioClip.Create ("effect", 44100, 1, 44100, false));
PrintAudio ("after PlayEffect");
audio.PlayOneTime (AudioClip.Create ("one time", 2 * 44100, 2, 44100, false));
PrintAudio ("after PlayOneTime");
audio.SetVolume (0.5f);
PrintAudio ("after SetVolume");
audio.KillAudio ();
PrintAudio ("after KillAudio");

// Tile map: layer 0 and two more, some corners, a flood fill, a layer swap, export and import.
TSTileData map = new TSTileData ();
map.Resize (6, 4);
map.layers.Add (new TSTileLayer (new Texture2D (256, 256), TSTileLayer.Types.TILE_4x4));
map.layers.Add (new TSTileLayer (new Texture2D (256, 256), TSTileLayer.Types.TILE_4x4));
map.layers.Add (new TSTileLayer (new Texture2D (256, 512), TSTileLayer.Types.TILE_4x8));
for (int y = 0; y <= 4; y++) map.SetCorner (3, y, 1);
map.SetCorner (1, 1, 1);
map.FloodFill (5, 2, 2);
PrintTiles ("tiles after the flood fill (layers 0 to 2 per cell, top row first)");
map.SwapLayers (1, 2);
PrintTiles ("tiles after swapping layers 1 and 2");
string path = Path.Combine (Path.GetTempPath (), "example.tstiles");
map.ExportToFile (path);
TSTileData imported = new TSTileData ();
imported.ImportFromFile (path);
bool same = imported.width == map.width && imported.height == map.height;
for (int y = 0; same && y <= map.height; y++)
	for (int x = 0; x <= map.width; x++)
		same &= imported.GetCorner (x, y) == map.GetCorner (x, y);
Console.WriteLine ("imported " + imported.width + " x " + imported.height + " from " + path + ", every corner matches: " + same);

void PrintAudio (string when) {
	Console.WriteLine (when + ": clip " + audio.audioSource.clip.name + ", playing " + audio.audioSource.isPlaying + ", volume " + audio.audioSource.volume);
}

void PrintTiles (string title) {
	Console.WriteLine (title + ":");
	int[] tiles = new int[map.NumLayers];
	for (int y = map.height - 1; y >= 0; y--) {
		string row = "";
		for (int x = 0; x < map.width; x++) {
			map.GetTiles (x, y, ref tiles);
			row += string.Format ("{0,-12}", string.Join (",", tiles));
		}
		Console.WriteLine (row);
	}
}
