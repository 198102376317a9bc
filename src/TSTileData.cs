/*
 * Stores a tile map as a grid of corner bytes, each holding the index of the layer that owns that
 * corner, together with the list of layers. A cell at (x, y) is drawn from its four corners:
 * GetTileCode packs which of them belong to a layer into four bits, and GetTiles asks each layer
 * in list order for a tile index from that code. The grid is (width + 1) by (height + 1) and is
 * set to that shape by Resize, Clear and ImportFromFile. Flood fill, layer swaps, export and
 * import all read or write the same corner bytes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

[System.Serializable]

public class TSTileData : ScriptableObject {

	[SerializeField]
	int _width  = 0;
	[SerializeField]
	int _height = 0;
	
	[SerializeField]
	TSByteArray2D corners;

	[SerializeField]
	List<TSTileLayer> _layers = new List<TSTileLayer> ();

	public int width {
		get {
			return _width;
		}
	}

	public int height {
		get {
			return _height;
		}
	}
	
	public List<TSTileLayer> layers {
		get {
			return _layers;
		}
	}

	public int NumLayers {
		get {
			return _layers.Count;
		}
	}

	/// <summary>
	/// Creates the grid on first use and otherwise reshapes it only when a dimension changes;
	/// ResizeGrid keeps the bytes that still fit, and new corners start at 0.
	/// </summary>
	public void Resize (int newWidth, int newHeight) {
		bool newSize = (width != newWidth || height != newHeight);
		if (corners == null) {
			corners = new TSByteArray2D (newWidth + 1, newHeight + 1);
		} else if (newSize) {
			corners.ResizeGrid (newWidth + 1, newHeight + 1);
		}
		
		_width = newWidth;
		_height = newHeight;
	}

	/// <summary>
	/// Rows are indexed by y and columns by x, with valid ranges 0..width and 0..height.
	/// </summary>
	public byte GetCorner (int x, int y) {
		return corners.elements[y].elements[x];
	}

	public void SetCorner (int x, int y, int value) {
		corners.elements[y].elements[x] = (byte)value;
	}

	/// <summary>
	/// Every corner becomes 0, so the whole map belongs to the first layer; the dimensions are
	/// kept.
	/// </summary>
	public void Clear () {
		corners = new TSByteArray2D (_width + 1, _height + 1);
	}

	/// <summary>
	/// Bits from high to low are the top-left, top-right, bottom-left and bottom-right corners,
	/// with y + 1 as the top row. For example, if only (x, y) and (x + 1, y) equal layer, the code
	/// is 0b0011 = 3; all four corners give 15.
	/// </summary>
	public int GetTileCode (int x, int y, int layer) {
		int tileCode = 0;
		
		if (GetCorner(x, y + 1) == layer) tileCode |= 1;
		tileCode = tileCode << 1;
		if (GetCorner(x + 1, y + 1) == layer) tileCode |= 1;
		tileCode = tileCode << 1;
		if (GetCorner(x, y) == layer) tileCode |= 1;
		tileCode = tileCode << 1;
		if (GetCorner(x + 1, y) == layer) tileCode |= 1;

		return tileCode;
	}

	/// <summary>
	/// tiles must have at least NumLayers entries. Layer 0 always gets code 15, and the first layer
	/// with a non-zero code is also raised to 15. For example, if layer 0 owns no corner and layer
	/// 1 has code 3, layer 1 still receives a full tile.
	/// </summary>
	public void GetTiles (int x, int y, ref int[] tiles) {
		int l = 0;
		bool emptyTileFound = true;

		foreach (TSTileLayer layer in _layers) {
			int tileCode = GetTileCode(x, y, l);
			if (emptyTileFound && tileCode != 0) {
				tileCode = 15;
				emptyTileFound = false;
			}
			if (l == 0) {
				//bottom layer
				tileCode = 15;
			}
			tiles[l++] = layer.GetTileIndex(x, y, tileCode);
		}
	}

	public void FloodFill (int x, int y, int layer) {
		TSFloodFiller.FloodFill (this, x, y, layer);
	}

	/// <summary>
	/// Corner bytes are relabelled after the list swap, so every corner stays with the same layer
	/// object.
	/// </summary>
	public void SwapLayers (int layer1, int layer2) {
		TSTileLayer tmp = layers[layer1];
		layers[layer1] = layers[layer2];
		layers[layer2] = tmp;

		for (int y = 0; y < height + 1; y++) {
			for (int x = 0; x < width+1; x++) {
				byte val = GetCorner(x, y);
				if (val == layer1) {
					SetCorner(x, y, layer2);
				} else if (val == layer2) {
					SetCorner(x, y, layer1);
				}
			}
		}
	}

	/// <summary>
	/// The output is the tag as a length-prefixed string, then version, width and height as Int32
	/// values, then (width + 1) * (height + 1) corner bytes row by row, which is the layout
	/// ImportFromFile reads back.
	/// </summary>
	public void ExportToFile (string path) {
		int version = 1;
		int w = _width;
		int h = _height;
		string tag = "TSTiles";

		try {
			BinaryWriter bw = new BinaryWriter(File.Open(path, FileMode.Create));
			bw.Write(tag);
			bw.Write(version);
			bw.Write(w);
			bw.Write(h);

			for (int y = 0; y < h + 1; y++) {
				for (int x = 0; x < w + 1; x++) {
					byte val = GetCorner(x, y);
					bw.Write(val);
				}
			}

			bw.Close();
		} catch (System.Exception ex) {
			Debug.LogError(ex.Message);
		}
	}

	public void ImportFromFile (string path) {
		try {
			using (BinaryReader br = new BinaryReader(File.Open(path, FileMode.Open))) {
				string tag = br.ReadString();
				if (!tag.Equals ("TSTiles")) {
					Debug.LogError ("Invalid file format!");
					return;
				}
				int version = br.ReadInt32();
				if (version != 1) {
					Debug.LogError ("Unsupported version!");
					return;
				}
				int w = br.ReadInt32();
				int h = br.ReadInt32();

				// A damaged size or a truncated file is refused before the grid is resized.
				if (w < 0 || h < 0 || br.BaseStream.Length - br.BaseStream.Position < (w + 1L) * (h + 1L)) {
					Debug.LogError ("Invalid file format!");
					return;
				}
				Resize (w, h);

				for (int y = 0; y < h + 1; y++) {
					for (int x = 0; x < w + 1; x++) {
						byte val = br.ReadByte();
						SetCorner (x, y, val);
					}
				}
			}
		} catch (System.Exception ex) {
			Debug.LogError(ex.Message);
		}
	}

	[System.Serializable]
	sealed class TSByteArray {
		public byte [ ] elements;
		public TSByteArray (int x) {
			elements = new byte [x];
		}

		public void ResizeRow (int x) {
			System.Array.Resize<byte>(ref elements, x);
		}
	}

	[System.Serializable]
	sealed class TSByteArray2D {
		public TSByteArray [ ] elements;
		public TSByteArray2D (int x, int y) {
			elements = new TSByteArray[y];
			for (int i = 0; i < y; i++) {
				elements[i] = new TSByteArray(x);
			}
		}

		/// <summary>
		/// Array.Resize truncates or extends the row array. Added rows start as null and are
		/// created at length x, while kept rows are resized in place.
		/// </summary>
		public void ResizeGrid (int x, int y) {
			System.Array.Resize<TSByteArray>(ref elements, y);
			for (int i = 0; i < y; i++) {
				if (elements[i] == null) {
					elements[i] = new TSByteArray(x);
				} else {
					elements[i].ResizeRow (x);
				}
			}
		}
	}

}
