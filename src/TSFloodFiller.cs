/*
 * Replaces the connected region of equal corner values around a start corner of a TSTileData with
 * a new value, using a scanline fill. FloodFill stores the grid and its bounds in static fields
 * and empties the segment stack. FloodLine then pops spans from a fixed 10000-entry stack, fills
 * runs on each row through get and set, and queues spans for neighbouring rows through add_line.
 */
using UnityEngine;
public static class TSFloodFiller {

	static Segment[] segments;
	static int nSegments = 0;
	static TSTileData tileData;
	static FillBounds bounds;

	struct FillBounds
	{
		public int MinX;
		public int MinY;
		public int MaxX;
		public int MaxY;
	}

	public struct Segment
	{
		public short Row;
		public short LeftX;
		public short RightX;
		public short Direction;
	}


	static TSFloodFiller()
	{
		nSegments = 0;
		
		bounds = new FillBounds();

		segments = new Segment[10000];
		for(int i = 0; i < 10000; i++)
		{
			segments[i] = new Segment();
		}
	}


	public static void FloodFill(TSTileData tileData, int x, int y, int layer)
	{
		nSegments = 0;
		TSFloodFiller.tileData = tileData;
		bounds.MinX = 0;
		bounds.MinY = 0;
		// Max bounds are inclusive, since the corner grid holds width + 1 by height + 1 values.
		bounds.MaxX = tileData.width;
		bounds.MaxY = tileData.height;
		FloodLine(x, y, layer);
	}


	static int get(int x, int y)
	{
		return tileData.GetCorner(x, y);
	}

	static void set(int x, int y, int v)
	{
		tileData.SetCorner(x, y, v);
	}

	static void add_line(int y, int xl, int xr, int dy)
	{
		// A span is queued only if the row it will scan, y + dy, lies inside the bounds; once
		// 10000 are queued, further spans are not recorded.
		if (nSegments < 10000 && (y + dy >= bounds.MinY && y + dy <= bounds.MaxY))
		{
			segments[nSegments].Row = (short)y;
			segments[nSegments].LeftX = (short)xl;
			segments[nSegments].RightX = (short)xr;
			segments[nSegments].Direction = (short)dy;
			nSegments++;
		}
	}

	/// <summary>
	/// Takes the last queued segment; row is the row to scan next (Row + Direction).
	/// </summary>
	static void pop(out int row, out int leftX, out int rightX, out int direction)
	{
		nSegments--;
		direction = segments[nSegments].Direction;
		row = segments[nSegments].Row + direction;
		leftX = segments[nSegments].LeftX;
		rightX = segments[nSegments].RightX;
	}


	static void FloodLine(int x, int y, int new_v)
	{
		int l, x1, x2, dy;
		if (x < bounds.MinX || x > bounds.MaxX || y < bounds.MinY || y > bounds.MaxY)
			return;
		int old_v = get(x, y);
		// Returning here is needed because filled corners would still match old_v, so the same
		// spans would keep being queued.
		if (old_v == new_v)
			return;
		// The second seed, popped first, scans row y itself (y + 1 - 1) with direction -1; this
		// one scans row y + 1 with direction 1, so both neighbours of the start row are reached.
		add_line(y, x, x, 1);
		add_line(y + 1, x, x, -1);

		while (nSegments > 0)
		{
			pop(out y, out x1, out x2, out dy);
			for (x = x1; x >= bounds.MinX && get(x, y) == old_v; x--)
				set(x, y, new_v);
			// Nothing matched at x1, so skip to the first matching corner inside the parent span,
			// or drop the segment if there is none.
			if (x >= x1)
			{
				x++;
				while (x <= x2 && get(x, y) != old_v)
					x++;
				l = x;
				if (x > x2)
					continue;
			}
			else
			{
				l = x + 1;
				if (l < x1)
					add_line(y, l, x1 - 1, -dy);
				x = x1 + 1;
			}

			do
			{
				while (x <= bounds.MaxX && get(x, y) == old_v)
				{
					set(x, y, new_v);
					x++;
				}
				add_line(y, l, x - 1, dy);
				if (x > x2 + 1)
				{
					add_line(y, x2 + 1, x - 1, -dy);
				}
				x++;
				while (x <= x2 && get(x, y) != old_v)
					x++;
				l = x;
			} while (x <= x2);
		}
	}
}
