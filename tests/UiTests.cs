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
		string drawn = Printed (() => Engine.Frame (0.25f));
		crosshair.gameObject.SetActive (false);
		Assert.Contains ("at (944, 524, 33, 33)", drawn);
	}
}
