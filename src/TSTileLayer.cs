/*
 * Converts a four-bit corner code from TSTileData into a tile index for one layer, using one of
 * two fixed tables chosen by the layer type. Code 0 gives EmptyTile, and code 15 picks a full tile
 * at random.
 */
using UnityEngine;

[System.Serializable]

public class TSTileLayer {
	public enum Types {
		TILE_4x4,
		TILE_4x8
	};

	public const int EmptyTile = -1;


	
	public TSTileLayer.Types type;
	public Texture2D texture;
	public float randomTileChance = 0.1f;


	static readonly int[] FullTiles4x4 = new int[] {6, 48 };
	static readonly int[] TileTable4x4 = {
		48, 50, 52, 54, 32, 34, 36, 38, 16, 18, 20, 22, 0, 2, 4, 6
	};

	static readonly int[] FullTiles4x8 = new int[] {3, 48, 4, 5, 6, 7, 20, 21, 22, 23, 36, 37, 38, 39, 52, 53, 54, 55 };
	static readonly int[] TileTable4x8 = {
		48, 49, 50, 51, 32, 33, 34, 35, 16, 17, 18, 19, 0, 1, 2, 3
	};


	public TSTileLayer (Texture2D texture, TSTileLayer.Types type) {
		this.texture = texture;
		this.type = type;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so each of the first two entries
	/// is picked with equal chance.
	/// </summary>
	int GetTileR () {
		int i = Random.Range (0, 2);
		return FullTiles4x4 [i];
	}

	int GetTile (int x, int y, int tileCode) {
		if (tileCode == 0) return EmptyTile;
		if (tileCode == 15) return GetTileR ();
		return TileTable4x4[tileCode];
	}

	/// <summary>
	/// With probability randomTileChance, an entry from index 2 onward is chosen; otherwise one of
	/// the first two is used. At the default of 0.1, about one full tile in ten comes from the
	/// later entries.
	/// </summary>
	int GetTileR8 () {
		int i;
		if (Random.value < randomTileChance) {
			i = Random.Range(2, FullTiles4x8.Length);
		} else {
			i = Random.Range(0, 2);
		}
		return FullTiles4x8 [i];
	}

	int GetTile8 (int x, int y, int tileCode) {
		if (tileCode == 0) return EmptyTile;
		if (tileCode == 15) return GetTileR8();
		return TileTable4x8[tileCode];
	}

	public int GetTileIndex (int x, int y, int tileCode) {
		switch (type) {
		case TSTileLayer.Types.TILE_4x4: return GetTile (x, y, tileCode);
		case TSTileLayer.Types.TILE_4x8: return GetTile8(x, y, tileCode);
		}
		// This is reached only for a type value outside the two enum members.
		return EmptyTile;
	}
}
