/*
 * Level-data records for the end condition and the task list; LDEndCondition starts at zero
 * through Clear, which LDLevel.Clear also calls to reset it in place.
 */
namespace TimeManagerEngine {
	public class LDEndCondition {
		public int end_condition_total{ get; set; }
		public int end_condition_amount03 { get; set; }
		public int end_condition_amount02 { get; set; }
		public int end_condition_amount01 { get; set; }

		public LDEndCondition() {
			Clear();
		}

		public void Clear() {
			end_condition_total = 0;
			end_condition_amount03 = 0;
			end_condition_amount02 = 0;
			end_condition_amount01 = 0;
		}

	}

	public class LDTask {
		public int task_type{ get; set; }
		public int task_amount{ get; set; }
	}
}
