/*
 * Tests of the tile map through its corner grid, using helpers that build a four-layer map, print
 * its corners as digit rows and set corners from such rows. Corners run from 0 to width and from 0
 * to height with y counting up, so the helpers reverse the rows to show the top one first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class TileTests {

	// Layer 0 and 1 in the 4x4 layout, 2 and 3 in the 4x8 one.
	static TSTileData Map (int width, int height) {
		TSTileData map = new TSTileData ();
		map.Resize (width, height);
		foreach (TSTileLayer.Types type in new[] { TSTileLayer.Types.TILE_4x4, TSTileLayer.Types.TILE_4x4, TSTileLayer.Types.TILE_4x8, TSTileLayer.Types.TILE_4x8 }) {
			map.layers.Add (new TSTileLayer (new Texture2D (4, 4), type));
		}
		return map;
	}

	// The corners as rows of digits, top row first.
	static string Corners (TSTileData map) {
		return string.Join ("|", Enumerable.Range (0, map.height + 1).Reverse ()
			.Select (y => string.Concat (Enumerable.Range (0, map.width + 1).Select (x => map.GetCorner (x, y)))));
	}

	static void SetCorners (TSTileData map, string rows) {
		string[] row = rows.Split ('|');
		// Row y of the string is corner row height - y, so the first row lands on the top, and
		// each character minus '0' gives a value from 0 to 9.
		for (int y = 0; y < row.Length; y++)
			for (int x = 0; x < row[y].Length; x++)
				map.SetCorner (x, map.height - y, row[y][x] - '0');
	}

	[Fact]
	public void TileCodesAndTilesPerLayer () {
		TSTileData map = Map (1, 1);
		SetCorners (map, "00|11");
		// Going by the expected codes, the two bottom corners on layer 1 give 3 and the top-left
		// corner alone gives 8.
		Assert.Equal (3, map.GetTileCode (0, 0, 1));
		SetCorners (map, "10|00");
		Assert.Equal (8, map.GetTileCode (0, 0, 1));

		SetCorners (map, "11|12");
		int[] tiles = new int[map.NumLayers];
		// With 11|12, layers 0 and 1 are expected to get one of the full tiles that FullTiles
		// finds for the 4x4 layout. Layer 2 gets 49 from its single bottom-right corner, and layer
		// 3, which has no corner, gets the empty tile.
		map.GetTiles (0, 0, ref tiles);
		Assert.Contains (tiles[0], new[] { 6, 48 });
		Assert.Contains (tiles[1], new[] { 6, 48 });
		Assert.Equal (49, tiles[2]);
		Assert.Equal (TSTileLayer.EmptyTile, tiles[3]);
	}

	// The full tiles that 60 draws give.
	static HashSet<int> FullTiles (TSTileLayer layer) {
		// Code 15 holds the bits of both 3 and 8, so it is the all-corners code. The lambda
		// ignores i, so the set gathers whichever variants the 60 draws return.
		return new HashSet<int> (Enumerable.Range (0, 60).Select (i => layer.GetTileIndex (0, 0, 15)));
	}

	[Fact]
	public void LayoutTablesAndFullTileVariants () {
		TSTileLayer layer4x4 = new TSTileLayer (null, TSTileLayer.Types.TILE_4x4);
		TSTileLayer layer4x8 = new TSTileLayer (null, TSTileLayer.Types.TILE_4x8);
		Assert.Equal (54, layer4x4.GetTileIndex (0, 0, 3));
		Assert.Equal (51, layer4x8.GetTileIndex (0, 0, 3));
		Assert.Equal (TSTileLayer.EmptyTile, layer4x8.GetTileIndex (0, 0, 0));

		Assert.Equal (new HashSet<int> { 6, 48 }, FullTiles (layer4x4));
		// A chance of 0 is expected to give only the common variants, and a chance of 1 only rare
		// ones that share none with the common set.
		layer4x8.randomTileChance = 0;
		HashSet<int> common = FullTiles (layer4x8);
		Assert.Equal (new HashSet<int> { 3, 48 }, common);
		layer4x8.randomTileChance = 1;
		HashSet<int> rare = FullTiles (layer4x8);
		Assert.True (rare.Count > 2);
		Assert.Empty (rare.Intersect (common));
	}

	[Fact]
	public void FloodFillPaintsTheConnectedRunOnly () {
		TSTileData map = Map (4, 3);
		SetCorners (map, "00100|01100|00100|00100");
		map.FloodFill (0, 0, 2);
		// Column 2 is all 1s, so the fill from the bottom-left turns only the 0s to its left into
		// 2 and stops at the 1 on the second row; columns 3 and 4 stay 0.
		Assert.Equal ("22100|21100|22100|22100", Corners (map));

		// Filling with the value a corner already holds, or starting left of or above the grid,
		// must change nothing.
		map.FloodFill (1, 1, 2);
		map.FloodFill (-1, 0, 3);
		map.FloodFill (0, map.height + 1, 3);
		Assert.Equal ("22100|21100|22100|22100", Corners (map));
	}

	[Fact]
	public void SwappedLayersKeepTheirTileCodes () {
		TSTileData map = Map (2, 1);
		SetCorners (map, "120|112");
		TSTileLayer first = map.layers[1], second = map.layers[2];
		int[] codes = { map.GetTileCode (0, 0, 1), map.GetTileCode (1, 0, 1), map.GetTileCode (0, 0, 2), map.GetTileCode (1, 0, 2) };
		map.SwapLayers (1, 2);
		Assert.Same (first, map.layers[2]);
		Assert.Same (second, map.layers[1]);
		// The codes follow the layers to their new indices, so the swap is expected to renumber
		// the corner values, not just reorder the list.
		Assert.Equal (codes, new[] { map.GetTileCode (0, 0, 2), map.GetTileCode (1, 0, 2), map.GetTileCode (0, 0, 1), map.GetTileCode (1, 0, 1) });
	}

	[Fact]
	public void MapFileRoundTripsAndRefusesAWrongTagOrVersion () {
		string path = Path.GetTempFileName ();
		TSTileData map = Map (3, 2);
		SetCorners (map, "0123|3210|1111");
		map.ExportToFile (path);
		TSTileData imported = new TSTileData ();
		imported.ImportFromFile (path);
		Assert.Equal ("0123|3210|1111", Corners (imported));

		foreach ((string tag, int version) in new[] { ("TSTilez", 1), ("TSTiles", 2) }) {
			// Each pass writes a file with a wrong tag or a wrong version; the import must write
			// to standard error and keep the corners it already held.
			using (BinaryWriter writer = new BinaryWriter (File.Open (path, FileMode.Create))) {
				writer.Write (tag);
				writer.Write (version);
				writer.Write (1);
				writer.Write (1);
				writer.Write (new byte[4]);
			}
			Assert.NotEmpty (UiTests.Printed (() => imported.ImportFromFile (path), true));
			Assert.Equal ("0123|3210|1111", Corners (imported));
		}
		File.Delete (path);
	}

	[Fact]
	public void ResizeKeepsTheCornersThatFitAndClearZeroesThem () {
		TSTileData map = Map (2, 2);
		SetCorners (map, "123|456|789");
		map.Resize (3, 1);
		// Corners keep their x and y from the bottom-left, so the top row 123 falls off and the
		// new fourth column starts at 0.
		Assert.Equal ("4560|7890", Corners (map));
		map.Clear ();
		Assert.Equal ("0000|0000", Corners (map));
	}
}
