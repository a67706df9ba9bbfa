/*
 * Level-data record for one grid cell: its type, an index and two further indices.
 */
namespace TimeManagerEngine {
	public class LDGridCell {
		public LDGridCell() {}
		public int cell_type { get; set;}
		public int cell_index { get; set; }
		public int index_i { get; set; }
		public int index_j { get; set; }
	}
	
}
