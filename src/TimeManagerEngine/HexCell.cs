/*
 * Builds a hexagonal tile map where each cell picks its sprite from the types of its six
 * neighbours. HexGrid.LoadData instantiates cells from level data into a row-by-column table, and
 * each cell finds its neighbours through GetCellByIndex. When a cell's type changes, the cell
 * encodes which neighbours differ as a six-digit index and turns type and index into a sprite
 * name. It then passes the update on to its neighbours, which pass it further while their own
 * index keeps changing.
 */
namespace TimeManagerEngine {
	using UnityEngine;
	using System.Collections.Generic;
	using System.Linq;

	public class HexCell : MonoBehaviour {
		[SerializeField]
		private tk2dBaseSprite spriteTile;

		[HideInInspector]
		public int row;
		[HideInInspector]
		public int column;

		private int cellTileIndex;
		private int cellType;
		/// <summary>
		/// Setting the index redraws the sprite using the current cell type, while setting CellType
		/// does not redraw, so the type has to be set first.
		/// </summary>
		public int CellTileIndex {
			get {
				return cellTileIndex;
			} set {
				cellTileIndex = value;
				SetCellTile();
			}
		}

		public int CellType {
			get {
				return cellType;
			} set {
				cellType = value;
			}
		}

		private List<HexCell> neighbourCells = new List<HexCell>();
		public List<HexCell> NeighbourCells {
			get {
				return neighbourCells;
			}
		}

		/// <summary>
		/// Appends six entries in the order of the HexCellNeighbour constants, so UpdateCellTile
		/// can read them by index; positions outside the grid add null.
		/// </summary>
		public void CalculateNeighbourCells() {
			neighbourCells.Add(HexGrid.I.GetCellByIndex(row + 1, column));
			neighbourCells.Add(HexGrid.I.GetCellByIndex(row, column + 1));
			neighbourCells.Add(HexGrid.I.GetCellByIndex(row - 1, column + 1));
			neighbourCells.Add(HexGrid.I.GetCellByIndex(row - 1, column));
			neighbourCells.Add(HexGrid.I.GetCellByIndex(row, column - 1));
			neighbourCells.Add(HexGrid.I.GetCellByIndex(row + 1, column - 1));
		}

		public void SetCellType(int val) {
			cellType = val;
			UpdateCellTile(null);
		}

		/// <summary>
		/// Each neighbour whose type differs adds its power of ten, so every decimal digit is one
		/// border flag: Up and Down differing give 1 + 1000 = 1001. A null neighbour adds nothing.
		/// If the index changed, the neighbours recompute, and passing this cell as excluded keeps
		/// them from calling straight back; the spread stops where an index stays the same.
		/// </summary>
		private void UpdateCellTile(HexCell excludeNeighbour = null) {
			int curCellTileIndex = cellTileIndex;

			int newIndex = 0;

			if (neighbourCells[HexCellNeighbour.kNeighbour_Up] != null && neighbourCells[HexCellNeighbour.kNeighbour_Up].CellType != CellType) {
				newIndex += HexCellTileIndex.kIndex_Up;
			}
			if (neighbourCells[HexCellNeighbour.kNeighbour_RightUp] != null && neighbourCells[HexCellNeighbour.kNeighbour_RightUp].CellType != CellType) {
				newIndex += HexCellTileIndex.kIndex_RightUp;
			}
			if (neighbourCells[HexCellNeighbour.kNeighbour_RightDown] != null && neighbourCells[HexCellNeighbour.kNeighbour_RightDown].CellType != CellType) {
				newIndex += HexCellTileIndex.kIndex_RightDown;
			}
			if (neighbourCells[HexCellNeighbour.kNeighbour_Down] != null && neighbourCells[HexCellNeighbour.kNeighbour_Down].CellType != CellType) {
				newIndex += HexCellTileIndex.kIndex_Down;
			}
			if (neighbourCells[HexCellNeighbour.kNeighbour_LeftDown] != null && neighbourCells[HexCellNeighbour.kNeighbour_LeftDown].CellType != CellType) {
				newIndex += HexCellTileIndex.kIndex_LeftDown;
			}
			if (neighbourCells[HexCellNeighbour.kNeighbour_LeftUp] != null && neighbourCells[HexCellNeighbour.kNeighbour_LeftUp].CellType != CellType) {
				newIndex += HexCellTileIndex.kIndex_LeftUp;
			}

			cellTileIndex = newIndex;
			SetCellTile();

			//update neighbour cell tiles
			if (newIndex != curCellTileIndex) {
				foreach (var cell in neighbourCells) {
					if (cell != null && cell != excludeNeighbour) {
						cell.UpdateCellTile(this);
					}
				}
			}
		}

		private void SetCellTile() {
			string spriteName = string.Empty;
			switch (cellType) {
			case HexCellType.kCell_Road:
				{
					// D6 pads the index to six digits, so 1001 becomes road001001.
					spriteName = "road" + cellTileIndex.ToString("D6");
					break;
				}
			case HexCellType.kCell_Water:
				{
					spriteName = "water" + cellTileIndex.ToString("D6");
					break;
				}
			case HexCellType.kCell_Ground:
				{
					spriteName = "ground" + cellTileIndex.ToString("D6");
					break;
				}
			// Grass and any unlisted type leave the name empty, which hides the renderer.
			default:
				break;
			}
			SetCellTileSprite(spriteName);
		}

		private void SetCellTileSprite(string spriteName) {
			if (!string.IsNullOrEmpty(spriteName)) {
				spriteTile.GetComponent<Renderer>().enabled = true;

				int alternativeSpriteId = -1;

				// If any neighbour already shows this sprite, a name with _2 appended is tried so
				// that adjacent equal tiles can look different. When that variant does not exist
				// the lookup gives -1 and the plain name is used.
				int spriteId = spriteTile.Collection.GetSpriteIdByName(spriteName, -1);
				bool neighbourHasSameSpriteId = neighbourCells.Any(a => a != null && a.spriteTile != null && a.spriteTile.spriteId == spriteId);

				if (neighbourHasSameSpriteId) {
					string alternativeSpriteName = spriteName + "_2";
					alternativeSpriteId = spriteTile.Collection.GetSpriteIdByName(alternativeSpriteName, -1);
				}

				if (alternativeSpriteId != -1) {
					spriteTile.SetSprite(alternativeSpriteId);
				} else {
					spriteTile.SetSprite(spriteName);
				}
			} else {
				spriteTile.GetComponent<Renderer>().enabled = false;
			}
		}
	}

	public class HexGrid : wqLocalSingletonBehaviour<HexGrid> {
		[SerializeField]
		private HexCell cellPrefab;
		[SerializeField]
		private int rowsCount = 34;
		[SerializeField]
		private int columnsCount = 45;
		[SerializeField]
		private Vector3 rowsOffset = new Vector3(18, 78, 0);
		[SerializeField]
		private Vector3 columnsOffset = new Vector3(76, 24, 0);
		private List<List<HexCell>> cells = new List<List<HexCell>>();
		private int i, j;

		public void BuildGrid() {
		}

		private void CalculateNeigbours() {
			i = 0;
			while (i < rowsCount) {
				j = 0;
				while (j < columnsCount) {
					cells[i][j].CalculateNeighbourCells();
					j += 1;
				}
				i += 1;
			}
		}

		public HexCell GetCellByIndex(int row, int column) {
			// Returns null off the grid, and also for slots that LoadData left unfilled.
			if (row >= 0 && row < rowsCount && column >= 0 && column < columnsCount) {
				return cells[row][column];
			}
			return null;
		}

		public void RemoveGrid() {
			HexCell[] cells = gameObject.GetComponentsInChildren<HexCell>();
			for (i = 0; i < cells.Length; i++) {
				DestroyImmediate(cells[i].gameObject);
			}
			transform.position = new Vector3(0, 0, 900);
		}

		public void ClearAll() {
			if (cells.Count <= 0) {
				return;
			}
			// Walks every row and column slot, so each slot must hold a cell. Grass with index 0
			// gives an empty sprite name, which hides every tile.
			i = 0;
			while (i < rowsCount) {
				j = 0;
				while (j < columnsCount) {
					cells[i][j].CellType = 0;
					cells[i][j].CellTileIndex = 0;
					j += 1;
				}
				i += 1;
			}
		}
		public void LoadData(List<LDGridCell> grid_cells) {
			if (cellPrefab == null) {
				return;
			}

			cells.Clear();
			// Every row starts as columnsCount null slots so cells can be stored by their own
			// indices, which must lie inside the grid.
			for (i = 0; i < rowsCount; i++) {
				cells.Add(new List<HexCell>(new HexCell[columnsCount]));
			}
			Vector3 pos;
			for (int obj_id = 0; obj_id < grid_cells.Count; obj_id++) {
				LDGridCell cell_data = grid_cells[obj_id];
				pos = cell_data.index_i * rowsOffset + cell_data.index_j * columnsOffset;
				// Each later cell sits 0.01 further along z, giving every tile its own depth.
				pos.z = 900 + obj_id * 0.01f;
				HexCell cell = GameObject.Instantiate(cellPrefab);
				cell.transform.parent = gameObject.transform;
				cell.transform.position = pos;
				cell.row = cell_data.index_i;
				cell.column = cell_data.index_j;
				cell.CellType = cell_data.cell_type;
				cell.CellTileIndex = cell_data.cell_index;
				cells[cell.row][cell.column] = cell;
			}
			// Centres the grid on the origin by moving it back half the span to the last cell.
			// With the defaults that is (33·(18,78) + 44·(76,24)) / -2 = (-1969, -1815).
			pos = ((rowsCount - 1) * rowsOffset + (columnsCount - 1) * columnsOffset) / (-2f);
			pos.z = 900f;
			transform.position = pos;
		}
	}

	public class HexCellType {
		public const int kCell_Grass = 0;
		public const int kCell_Road = 1;
		public const int kCell_Water = 2;
		public const int kCell_Ground = 3;

		public const int kCellTypesNum = 4;
	}

	public class HexCellNeighbour {
		public static int kNeighbour_Up = 0;
		public static int kNeighbour_RightUp = 1;
		public static int kNeighbour_RightDown = 2;
		public static int kNeighbour_Down = 3;
		public static int kNeighbour_LeftDown = 4;
		public static int kNeighbour_LeftUp = 5;

		public static int kNeighbourNum = 6;
	}

	public class HexCellTileIndex {
		public static int kIndex_Up = 1;
		public static int kIndex_RightUp = 10;
		public static int kIndex_RightDown = 100;
		public static int kIndex_Down = 1000;
		public static int kIndex_LeftDown = 10000;
		public static int kIndex_LeftUp = 100000;

		/// <summary>
		/// Each value reads as digit flags in the kIndex order: 11011 is Up, RightUp, Down and
		/// LeftDown.
		/// </summary>
		public static List<int> IndicesWithMultipleSprites = new List<int>() {
			11011,
			101101,
			110110,
		};
	}

	public class HexGridData {

	}
}
