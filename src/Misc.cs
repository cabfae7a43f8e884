using UnityEngine;

/// <summary>
/// A farrago of functions, mostly for converting between coordinates systems.
/// </summary>
public static class Misc {
	/// <summary>
	/// Converts bubble coordinates to bubble indices.
	/// </summary>
	/// <param name='bounds'>Game bounds.</param>
	/// <param name='position'>Bubble position</param>
	public static Index PositionToIndex(LBRect bounds, Vector3 position) {
		float x = position.x - bounds.left;
		float y = position.y - bounds.bottom;
		
		// Rows are sqrt(3)*radius apart (about 57.59); adding half that spacing before flooring
		// picks the nearest row centre.
		int row = Mathf.FloorToInt((bounds.height - G.radius - y + Mathf.Sqrt(3) / 2 * G.radius) / (Mathf.Sqrt(3) * G.radius));
		int col;
		// Odd rows are shifted right by one radius and hold one bubble fewer, so their column is
		// clamped to cols - 2.
		if(row % 2 == 0) {
			if(x < 0) {
				x = 0;
			}
			// Each slot is 66.5 wide: x = 100 in an even row gives column 1.
			col = Mathf.FloorToInt(x / (2 * G.radius));
		} else {
			if(x < G.radius) {
				x = G.radius;
			}
			col = Mathf.FloorToInt((x - G.radius) / (2 * G.radius));
			if(col >= G.cols - 1) {
				col = G.cols - 2;
			}
		}
		
		return new Index(row, col);
	}
	
	/// <summary>
	/// Converts bubble indices to coordinates.
	/// </summary>
	/// <param name='bounds'>Game bounds.</param>
	/// <param name='idx'>Bubble indices.</param>
	public static Vector3 IndexToPosition(LBRect bounds, Index idx, float z = -1) {
		float x;
		if(idx.row % 2 == 0) {
			x = G.radius + 2 * G.radius * idx.col;
		} else {
			x = 2 * G.radius + 2 * G.radius * idx.col;
		}
		float y = bounds.height - G.radius - Mathf.Sqrt(3) * G.radius * idx.row;
		return new Vector3(x + bounds.left, y + bounds.bottom, z);
	}

	/// <summary>
	/// Returns an array of indices of all cells adjacent to the current one.
	/// </summary>
	public static Index[] GetNeighbours(Index current) {
		int i = current.row;
		int j = current.col;
		// Offsets depend on row parity because odd rows sit half a slot right; results can be
		// negative or past the last row or column.
		if(i % 2 == 0) {
			return new Index[]{new Index(i - 1, j - 1), new Index(i - 1, j),     new Index(i, j - 1),
							   new Index(i, j + 1),     new Index(i + 1, j - 1), new Index(i + 1, j)};
		} else {
			return new Index[]{new Index(i - 1, j),     new Index(i - 1, j + 1), new Index(i, j - 1),
							   new Index(i, j + 1),     new Index(i + 1, j),     new Index(i + 1, j + 1)};
		}
	}
}
