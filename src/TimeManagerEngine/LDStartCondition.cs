/*
 * Level-data record of a level's starting resources, building counts and available boost ids; the
 * constructor relies on Clear to zero the counts and create the list.
 */
using System.Collections.Generic;

namespace TimeManagerEngine {
	public class LDStartCondition {
		public int food{ get; set; }
		public int wood{ get; set; }
		public int stone{ get; set; }
		public int gem{ get; set; }
        public int house01{ get; set; }
        public int mill01{ get; set; }
        public int sawmill01{ get; set; }
        public int quarry01{ get; set; }
        public int mine01{ get; set; }
        public int barracks01 { get; set; }
        public int magichouse01 { get; set; }
        public int humoristhouse01 { get; set; }
        public List<int> availableBoosts { get; set; }
        
		public LDStartCondition() {
			Clear();
		}

		public void Clear() {
			food = 0;
			wood = 0;
			stone = 0;
			gem = 0;
            house01 = 0;
            mill01 = 0;
            sawmill01 = 0;
            quarry01 = 0;
            mine01 = 0;
            barracks01 = 0;
            magichouse01 = 0;
            humoristhouse01 = 0;
            // A new list replaces the old one rather than clearing it, so a list obtained earlier
            // keeps its contents after Clear.
            availableBoosts = new List<int>();
        }
		
	}
	
}
