/*
 * Level-data records for enemies. Each LDEnemyInfo holds a path of points, each with an id, a
 * delay and a one-shot flag, plus start conditions listing object ids to remove. Constructors
 * create the nested path, conditions and lists, so a new instance has empty rather than null
 * collections.
 */
using System.Collections.Generic;


namespace TimeManagerEngine {
	public class LDEnemyPathPoint {
		public LDEnemyPathPoint() { }
		public int globalPathPoint_id { get; set; }
		public int delay { get; set; }
		public bool isOneShot { get; set; }
	}
		
	public class LDEnemyPath {
		public List<LDEnemyPathPoint> points {get; set;}
		public LDEnemyPath() {
			points = new List<LDEnemyPathPoint> ();
		}
	}
	
	public class LDEnemyObjectToRemove {
		public LDEnemyObjectToRemove() {}
		public int obj_id {get; set;}
	}
	
	public class LDEnemyStartConditions {
		public List<LDEnemyObjectToRemove> objectsToRemove {get; set;}
		public LDEnemyStartConditions() {
			objectsToRemove = new List<LDEnemyObjectToRemove>();
		}

	}
	
	public class LDEnemyInfo {
		public int id{ get; set; }
		public LDEnemyPath path {get; set;}
		public LDEnemyStartConditions conditions {get; set;}
		public int delay {get;set;}

		public int objectType;
		public LDEnemyInfo() {
			path = new LDEnemyPath();
			conditions = new LDEnemyStartConditions();
		}
	}
}
