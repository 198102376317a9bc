/*
 * Tests of the UI scripts, plus Printed, which the other test classes use to read what an action
 * writes to the console. Printed puts a StringWriter in place of standard output or standard error
 * and restores the old writer in a finally block, so an action that throws cannot leave the
 * console redirected.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and TSFloodFiller hold static state, so tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class UiTests {

	// What the action prints to standard output, or to standard error.
	internal static string Printed (Action action, bool errors = false) {
		TextWriter before = errors ? Console.Error : Console.Out;
		StringWriter printed = new StringWriter ();
		if (errors) Console.SetError (printed); else Console.SetOut (printed);
		try {
			action ();
		} finally {
			if (errors) Console.SetError (before); else Console.SetOut (before);
		}
		return printed.ToString ();
	}

	[Fact]
	public void CrosshairIsDrawnAtTheScreenCentre () {
		Crosshair crosshair = new GameObject ("crosshair").AddComponent<Crosshair> ();
		crosshair.crossTex2d = new Texture2D (33, 33);
		// The stub screen is 1920 x 1080, so a 33 x 33 crosshair centred on (960, 540) starts at
		// 960 - 16 = 944 and 540 - 16 = 524.
		string drawn = Printed (() => Engine.Frame (0.25f));
		// Deactivated so that frames run by later tests, which share the static scene, skip its
		// OnGUI.
		crosshair.gameObject.SetActive (false);
		Assert.Contains ("at (944, 524, 33, 33)", drawn);
	}

	static void AssertNear (Vector3 expected, Vector3 actual) {
		Assert.Equal (expected.x, actual.x, 3);
		Assert.Equal (expected.y, actual.y, 3);
		Assert.Equal (expected.z, actual.z, 3);
	}

	[Fact]
	public void BillboardTurnsTowardsTheCameraAboutTheVerticalAxisOnly () {
		GameObject camera = new GameObject ("camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera> ();
		BillboardObj billboard = new GameObject ("billboard").AddComponent<BillboardObj> ();
		billboard.transform.position = new Vector3 (1, 2, 3);
		// The camera's height is ignored: seen from (1, 2, 3) it lies 4 along z whether above or
		// below, so up is (0, 0, 1), and at (-3, 0, 3) it lies 4 along -x, giving (-1, 0, 0).
		camera.transform.position = new Vector3 (1, 9, 7);
		Engine.Frame (0.25f);
		AssertNear (new Vector3 (0, 0, 1), billboard.transform.up);
		camera.transform.position = new Vector3 (1, -5, 7);
		Engine.Frame (0.25f);
		AssertNear (new Vector3 (0, 0, 1), billboard.transform.up);
		camera.transform.position = new Vector3 (-3, 0, 3);
		Engine.Frame (0.25f);
		AssertNear (new Vector3 (-1, 0, 0), billboard.transform.up);
	}

	[Fact]
	public void ButtonSwitchesToTheRiftMenuAndLogsAnUnknownAction () {
		GameObject normMenu = new GameObject ("normal menu");
		normMenu.tag = "normmenu";
		GameObject riftMenu = new GameObject ("rift menu");
		riftMenu.tag = "riftmenu";
		riftMenu.SetActive (false);
		GameObject events = new GameObject ("events");
		events.AddComponent<GuiEvent> ();
		UIButtonActivate button = new GameObject ("button").AddComponent<UIButtonActivate> ();
		button.target = events;
		button.actionMethod = "Switch2Screen";
		// An unknown action is expected to be named on standard error and to leave the menus as
		// they were.
		Assert.Contains ("Switch2Screen", Printed (() => button.gameObject.SendMessage ("OnClick"), true));
		Assert.True (normMenu.activeSelf);

		button.actionMethod = "Switch2Rift";
		button.gameObject.SendMessage ("OnClick");
		Assert.False (normMenu.activeSelf);
		Assert.True (riftMenu.activeSelf);
	}
}
