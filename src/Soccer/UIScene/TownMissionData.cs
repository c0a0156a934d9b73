/*
 * Plain data record for one town mission entry, holding the reward item, progress counters,
 * time-limit text and display flags, with no behavior of its own.
 */
using UnityEngine;

namespace Soccer.UIScene
{
	public class TownMissionData 
	{
		public int itemType;
		public int itemId;
		public int reward_num;
		public string link = "";
		public string title;
		public int now_progress;
		public int max_progress;
		public string time_limit;
		public bool is_new;
		public bool is_finish;
		public bool is_limit_over;

		public bool is_event = false;
		public bool isSecret = false;
	}
}
