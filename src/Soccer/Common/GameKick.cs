/*
 * Holds kick definitions that load as one serializable list. GameKickDataClass names the JSON
 * resource to load from and hands out entries by list index, while each GameKick carries one
 * entry's fields as integers plus a name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
	[System.Serializable]
	public class GameKickDataClass :BaseModel
	{
		public List<GameKick> game_kick_data;

		public GameKickDataClass()
		{

		}

		public override string GetResourcePath(int id = 0)
		{
			// The id argument is ignored, so every id gives the same resource.
			return "json/game_kick_data";
		}

		public GameKick GetGameKickData( int no )
		{
			// Looks up by position in the list, not by kick_id; an index outside the list throws
			// ArgumentOutOfRangeException.
			return game_kick_data[no];
		}
	}

	[System.Serializable]
	public class GameKick : BaseModel
	{
		public int kick_id;
		public string name;
		public int is_shoot;
		public int grn_flag;
		public int after_flz;
		public int mot_l;
		public int mot_r;
		public int blur_type;
		public int pow_type;
		public int pk_tch;
		public int ct_flag;
		public int ctf_flag;
		public int tmd_flag;
		public int run_flag;
		public int ctrl_d_time;
		public int ctrl_d_cpu;
		public int tr_dist;
		public int vol_time;
		public int set_play;
		public int shstop;
		public int force;
		public int ang_x;
		public int ang_x_amin;
		public int ang_x_amax;
		public int leg_type;
		public int effect;
		public int sound;
		public int mark;
	}
}
