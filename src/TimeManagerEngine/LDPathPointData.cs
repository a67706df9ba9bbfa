/*
 * Level-data records for path points, with ids and positions, and for joints that link two point
 * ids.
 */
namespace TimeManagerEngine {
	public class LDPathPoint {
		public LDPathPoint() {}
		public int id{ get; set; }
		public float pos_x{ get; set; }
		public float pos_y{ get; set; }
	}

	public class LDPathJoint {
		public LDPathJoint() {}
		public int id{ get; set; }
		public int point_id01{ get; set; }
		public int point_id02{ get; set; }
	}
}
