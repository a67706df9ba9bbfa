/*
 * Level-data records for placed objects and environment objects, each with an id, a type and an
 * x/y position; LDObject adds a point id, two extra values and a spawn point held in JsonVector3,
 * which has only a three-value constructor.
 */
namespace TimeManagerEngine {
	public class JsonVector3 {
		public JsonVector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float x { get; set;}
		public float y { get; set;}
		public float z { get; set;}
	}

	public class LDObject {
		public LDObject() {}
		public int id { get; set;}
		public int type { get; set; }
		public float pos_x { get; set; }
		public float pos_y { get; set; }
		public int object_pointId { get; set; }
		public int additionalInfo_1 { get; set; }
		public int additionalInfo_2 { get; set; }
		public JsonVector3 spawnPoint {get; set;}
	}

	public class LDEnvObject {
		public LDEnvObject() {}
		public int id{ get; set; }
		public int type{ get; set; }
		public float pos_x{ get; set; }
		public float pos_y{ get; set; }
	}
}
