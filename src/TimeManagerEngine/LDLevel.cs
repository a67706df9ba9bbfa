/*
 * Groups every level-data record for one level; the constructor creates each member, so none
 * starts null.
 */
using System.Collections.Generic;

namespace TimeManagerEngine {
	// not serializable
	public class LDLevel {
		public LDStartCondition start_condition { get; set; }
		public LDEndCondition end_condition { get; set; }
		public List<LDTask> level_tasks { get; set; }
		public List<LDGridCell> grid_cells { get; set; }
		public List<LDPathPoint> path_points { get; set; }
		public List<LDPathJoint> path_joints { get; set; }
		public List<LDObject> objects { get; set; }
		public List<LDEnvObject> env_objects { get; set; }
		public List<LDEnemyInfo> enemies { get; set; }

		public LDLevel() {
			start_condition = new LDStartCondition();
			end_condition = new LDEndCondition();
			level_tasks = new List<LDTask>();
			grid_cells = new List<LDGridCell>();
			path_points = new List<LDPathPoint>();
			path_joints = new List<LDPathJoint>();
			objects = new List<LDObject>();
			env_objects = new List<LDEnvObject>();
			enemies = new List<LDEnemyInfo>();
		}

		/// <summary>
		/// Resets the existing objects in place instead of replacing them, so references taken from
		/// these properties stay valid; the start condition, though, gets a new availableBoosts
		/// list.
		/// </summary>
		public void Clear() {
			start_condition.Clear();
			end_condition.Clear();
			level_tasks.Clear();
			grid_cells.Clear();
			path_points.Clear();
			path_joints.Clear();
			objects.Clear();
			env_objects.Clear();
			enemies.Clear();
		}
	}
}
