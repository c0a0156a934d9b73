/*
 * Holds the per-player constants, lookup tables and mutable fields for the partial MonoBehaviour
 * PlayerScript, with no methods. Everything below is either a compile-time constant, a static
 * readonly value computed once when the type initializes and shared by every player, or an
 * instance field that each player object owns. Instance field initializers run when Unity creates
 * the component, before any of its callbacks. Fields marked SerializeField, and public fields of
 * types Unity serializes, can instead receive values stored in the scene or prefab. Fields with no
 * initializer start at their type's default: 0, false, the zero enum member, a zero vector, or
 * null for references and arrays.
 */
using UnityEngine;
using Soccer.Common;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
using System.Runtime.CompilerServices;
using Soccer.InGame;
using DG.Tweening;

public partial class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Each const in this block is a compile-time literal copied into every place that reads it.
	/// The static readonly fields further down are read at run time, so they cannot serve as case
	/// labels, attribute arguments or default parameter values the way these can.
	/// </summary>
	private const float GKGUARD_CHARGE_RANGE = 12f;

	private const float GOAL_LINE = 47.25f;

	private const float GOAL_SIDE_LINE = 7f;

	private const float GOAL_UP_LINE = 6f;

	private const float GK_JUMP_LINE_X = 1f;

	private const float GK_JUMP_LINE_Y = 1.5f;

	private const float GK_SIDE_JUMP_X = 14f;

	/// <summary>
	/// GK_WAIT_TIME, GK_SIDE_WAIT_TIME and GK_GR_WAIT_TIME are three separate constants that share
	/// the value 0.25, so any one can be retuned without touching the other two.
	/// </summary>
	private const float GK_WAIT_TIME = 0.25f;

	private const float GK_SIDE_WAIT_TIME = 0.25f;

	private const float GK_GR_WAIT_TIME = 0.25f;

	private const float COVERING_DIST = 10f;

	private const float DRIBBLE_DIST = 10f;

	private const float PASS_CHECK_DIST = 6f;

	private const float PASS_CHECK_MIN = 2f;

	private const float DF_LINE_DIST = 10f;

	private const float DF_LINE_RANGE = 20f;

	private const float OFFRUN_DIST = 9f;

	private const float AI_SHOOT_BLK_RATE = 0.7f;

	/// <summary>
	/// REACTION_DIST0 to REACTION_DIST4 rise as 8, 13, 16, 19, 23, with uneven steps of 5, 3, 3 and
	/// 4. For example, a distance of 15 is above REACTION_DIST1 and below REACTION_DIST2. Keep the
	/// sequence ascending if any of them is edited, so that each value still sits between its
	/// neighbours.
	/// </summary>
	private const float REACTION_DIST0 = 8f;

	private const float REACTION_DIST1 = 13f;

	private const float REACTION_DIST2 = 16f;

	private const float REACTION_DIST3 = 19f;

	private const float REACTION_DIST4 = 23f;

	/// <summary>
	/// ACTION_SKILL_TIME, ACTION_SKILL_DEMO_TIME and ACTION_SKILL_AI_TIME are three independent
	/// durations of 1.7, 1 and 0.8. ACTION_SKL_INTERVAL, at 3, is longer than any of them.
	/// </summary>
	private const float ACTION_SKILL_TIME = 1.7f;

	private const float ACTION_SKL_INTERVAL = 3f;

	private const float ACTION_SKILL_DEMO_TIME = 1f;

	private const float ACTION_SKILL_AI_TIME = 0.8f;

	private const float ACTION_PASS_RANGE = 25f;

	/// <summary>
	/// ACTION_LV1 to ACTION_LV4 are values just above 1: 1.01, 1.02, 1.03 and 1.05. The step to LV4
	/// is 0.02, while every earlier step is 0.01.
	/// </summary>
	private const float ACTION_LV1 = 1.01f;

	private const float ACTION_LV2 = 1.02f;

	private const float ACTION_LV3 = 1.03f;

	private const float ACTION_LV4 = 1.05f;

	/// <summary>
	/// ARROW_BLUE and ARROW_ORANGE are two distinct consecutive integer codes, 0 and 1.
	/// </summary>
	private const int ARROW_BLUE = 0;

	private const int ARROW_ORANGE = 1;

	/// <summary>
	/// The three effect-name prefixes differ only in their digit, and each ends with an underscore,
	/// so text appended to one stays separated from the prefix.
	/// </summary>
	private const string ACTION_EFFECT0_NAME = "actionEffect0_";

	private const string ACTION_EFFECT1_NAME = "actionEffect1_";

	private const string ACTION_EFFECT2_NAME = "actionEffect2_";

	/// <summary>
	/// ACTION_SKILL_ERR_ID is negative. ActionSkillInvocationCheckedList below starts every one of
	/// its slots at this same value of -1, but as a literal rather than by reading this constant.
	/// </summary>
	private const int ACTION_SKILL_ERR_ID = -1;

	private const float ACTION_EFFECT_LOOP_TIME = 1f;

	private const float FORM_RUN_OFF_TIME = 2.4f;

	private const float FORM_RUN_LINE = 18f;

	private const float FORMLINEZ = 25f;

	private const float REFEREE_OF_GOD_RATE = 0.25f;

	/// <summary>
	/// PASSIVE_SKILL_NUM is 6, which matches the length written literally in passiveRelease,
	/// passiveStatus, passiveInterval, passivePhase, passiveTimer, passiveMaxTimer, passiveNowTimer
	/// and passiveName. None of those arrays reads this constant, so changing it alone resizes
	/// nothing.
	/// </summary>
	private const int PASSIVE_SKILL_NUM = 6;

	/// <summary>
	/// PASSIVE_INTERVAL1 to PASSIVE_INTERVAL6 fall as 3.5, 3, 2.5, 2, 2, 2. The passiveInterval
	/// array repeats these six numbers as literals, so an edit here does not reach that array.
	/// </summary>
	private const float PASSIVE_INTERVAL1 = 3.5f;

	private const float PASSIVE_INTERVAL2 = 3f;

	private const float PASSIVE_INTERVAL3 = 2.5f;

	private const float PASSIVE_INTERVAL4 = 2f;

	private const float PASSIVE_INTERVAL5 = 2f;

	private const float PASSIVE_INTERVAL6 = 2f;

	/// <summary>
	/// PASSIVE_OVERLAP_MAX_TIME further down is twice this value: 16 against 8.
	/// </summary>
	private const float PASSIVE_MAX_TIME = 8f;

	/// <summary>
	/// PASSIVE_INTERVAL21 to PASSIVE_INTERVAL26 all share 100, far above the 2 to 3.5 range of
	/// PASSIVE_INTERVAL1 to PASSIVE_INTERVAL6.
	/// </summary>
	private const float PASSIVE_INTERVAL21 = 100f;

	private const float PASSIVE_INTERVAL22 = 100f;

	private const float PASSIVE_INTERVAL23 = 100f;

	private const float PASSIVE_INTERVAL24 = 100f;

	private const float PASSIVE_INTERVAL25 = 100f;

	private const float PASSIVE_INTERVAL26 = 100f;

	private const float PASSIVE_OVERLAP_MAX_TIME = 16f;

	private const float PASSIVE_OVERLAP_RETIME = 1f;

	/// <summary>
	/// PASSIVE_BUF_NUM equals the outer length of actionParamBufData and passiveParamBufData, but
	/// both of those are sized with the literal 5 rather than with this constant.
	/// </summary>
	private const int PASSIVE_BUF_NUM = 5;

	private const float GKGUARD_ARK_X_SCALE = 8f;

	private const float GKGUARD_ARK_Z_SCALE = 4f;

	private const float GKGUARD_BALL_DIST = 10f;

	private const float GKGUARD_MOVE_START_DIST = 1.2f;

	/// <summary>
	/// Equals GKGUARD_MOVE_START_DIST squared (1.2 × 1.2 = 1.44), which is the form that can be
	/// compared directly with a squared distance. The two constants must be edited together, or
	/// they stop describing the same threshold.
	/// </summary>
	private const float GKGUARD_MOVE_START_DIST_POW2 = 1.44f;

	private const float GKJUMP_COL_SCALE_X = 0.7f;

	private const float GKJUMP_COL_SCALE_Y = 2.5f;

	private const float GKJUMP_COL_SCALE_Z = 0.7f;

	private const float GKSIDE_COL_SCALE_X = 1f;

	private const float GKJUMP_SUBCOL_SCALE_X = 3f;

	private const float GKJUMP_SUBCOL_SCALE_Y = 3f;

	private const float GKJUMP_SUBCOL_SCALE_Z = 2f;

	private const float GKJUMP_X_POW = 12f;

	private const float GKJUMP_Y_POW = 18f;

	private const float GKJUMP_Y_POW2 = 10f;

	private const float GK_LOWJUMP_X_POW = 13f;

	private const float GK_LOWJUMP_X_POW2 = 15f;

	private const float GK_LOWJUMP_Y_POW = 10f;

	private const float GK_JUMPOUT_LINE = 34f;

	/// <summary>
	/// GKJUMP_GRAVITY is negative. On Unity's y-up axis, a negative vertical value points downward.
	/// </summary>
	private const float GKJUMP_GRAVITY = -60f;

	/// <summary>
	/// GKVSJUMP_X_POW is 0, so any product formed with it is zero, whatever it is multiplied by.
	/// </summary>
	private const float GKVSJUMP_X_POW = 0f;

	private const float GKVSJUMP_Y_POW = 16f;

	private const float GKVSJUMP_Y_POW2 = 18f;

	private const float GKVSJUMP_Z_POW = 6f;

	private const float GKVSJUMP_Z_POW2 = 7f;

	private const float PASS_FL_DST = 14f;

	private const float TAP_LIM_DST = 2.1f;

	private const float VOLLEY_CK_ANGLE = 43f;

	private const float SLD_BALL_CATCH_DST = 2.7f;

	private const float PASS_RUN_TIME = 0.65f;

	private const float VLY_MARK_TIME = 1.2f;

	/// <summary>
	/// GKKICK_FOUL_RANGE1 (1.7) is smaller than GKKICK_FOUL_RANGE2 (2.5). GKKICK_FOUL_ANGLE is
	/// expressed in the same degree-like magnitude as the other angle constants here.
	/// </summary>
	private const float GKKICK_FOUL_RANGE1 = 1.7f;

	private const float GKKICK_FOUL_RANGE2 = 2.5f;

	private const float GKKICK_FOUL_ANGLE = 40f;

	/// <summary>
	/// The goalkeeper variants keep the same 15 angle as LOOSE_BALL_ANG but double the force, 5
	/// against 2.5.
	/// </summary>
	private const float LOOSE_BALL_ANG = 15f;

	private const float LOOSE_BALL_FORCE = 2.5f;

	private const float LOOSE_BALL_ANG_GK = 15f;

	private const float LOOSE_BALL_FRC_GK = 5f;

	private const float CLEAR_BALL_ANG = 40f;

	private const float CLEAR_BALL_FORCE = 7f;

	/// <summary>
	/// ROLL_BALL_STEP_IN_ANG is 0, while its paired force is 2.
	/// </summary>
	private const float ROLL_BALL_STEP_IN_ANG = 0f;

	private const float ROLL_BALL_STEP_IN_FORCE = 2f;

	private const float TARGET_RANGE = 2f;

	private const float REACTION_RANGE = 5f;

	/// <summary>
	/// RUN_POW_MIN (0.02) sits below RUN_POW_LIM_MIN (0.125).
	/// </summary>
	private const float RUN_POW_MIN = 0.02f;

	private const float RUN_POW_LIM_MIN = 0.125f;

	private const float RUM_TOP_TIME = 1.3f;

	private const float RUN_INT_OFF_SPD = 0.1f;

	/// <summary>
	/// RUN_INT_OFF_SPD and RUN_INT_OFF_SPD_A are 0.1 and 0.9, which sum to 1.
	/// </summary>
	private const float RUN_INT_OFF_SPD_A = 0.9f;

	private const float PURESSUER_STAMINA_RATE = 0.01f;

	private const float AI_DEFENCE_TIME = 10f;

	/// <summary>
	/// BALL_KEEP_TIMER_GK equals BALL_KEEP_TIMER1 at 6. BALL_KEEP_TIMER1 to BALL_KEEP_TIMER6 then
	/// fall as 6, 4, 3, 2, 1, 1, so the last two are equal.
	/// </summary>
	private const float BALL_KEEP_TIMER_GK = 6f;

	private const float BALL_KEEP_TIMER1 = 6f;

	private const float BALL_KEEP_TIMER2 = 4f;

	private const float BALL_KEEP_TIMER3 = 3f;

	private const float BALL_KEEP_TIMER4 = 2f;

	private const float BALL_KEEP_TIMER5 = 1f;

	private const float BALL_KEEP_TIMER6 = 1f;

	private const float GOOD_AREA_TENSION_CORRECTION = 0.01f;

	/// <summary>
	/// Unlike the other constants here, this one is public. Assemblies compiled against it keep the
	/// literal 99999 baked in until they are rebuilt, so changing it affects only code compiled
	/// afterwards.
	/// </summary>
	public const float PARAM_BUF_TIME_INFINITY = 99999f;

	/// <summary>
	/// The AiCmd fields have no initializers, so a new player starts with the zero enum member,
	/// phase 0, timer 0, zero vectors and the flag false.
	/// </summary>
	private PlayerScript.AI_CMD AiCmdKind;

	private int AiCmdPhase;

	private float AiCmdTimer;

	private PlMovePhase AiCmdPlPhase;

	private Vector3 AiCmdTargetPos;

	private Vector3 AiCmdDirXZNml;

	private bool AiCmdKickCmdFlag;

	private bool AiBasePosFlag;

	private Vector3 AiBasePos;

	/// <summary>
	/// actPts has no initializer and is null until something assigns it.
	/// </summary>
	private PlayerScript.AIActPointClass actPts;

	/// <summary>
	/// This public delegate field is null until a caller assigns it. Invoking it while it is null
	/// throws a NullReferenceException.
	/// </summary>
	public PlayerScript.CreateAICommandDelegate createAICommandDelegate;

	/// <summary>
	/// A jagged table of 26 rows with nine ints in each, holding values from 0 to 2. It is static,
	/// so every PlayerScript shares one copy. Readonly stops the field from being replaced but not
	/// its elements from being written, because arrays stay mutable.
	/// </summary>
	private static readonly int[][] AreaPassTable = new int[][]
	{
		new int[] 
		{
			2,
			2,
			1,
			2,
			1,
			1,
			1,
			2,
			2
		},
		new int[] 
		{
			2,
			1,
			1,
			2,
			1,
			1,
			2,
			2,
			1
		},
		new int[] 
		{
			2,
			2,
			1,
			2,
			1,
			2,
			2,
			2,
			1
		},
		new int[]
		{
			2,
			1,
			1,
			2,
			1,
			1,
			2,
			2,
			1
		},
		new int[] 
		{
			2,
			2,
			1,
			2,
			1,
			1,
			2,
			2,
			2
		},
		new int[] 
		{
			1,
			1,
			1,
			2,
			1,
			1,
			1,
			1,
			2
		},
		new int[] 
		{
			1,
			2,
			1,
			2,
			1,
			1,
			2,
			1,
			2
		},
		new int[] 
		{
			2,
			1,
			1,
			2,
			1,
			1,
			1,
			2,
			2
		},
		new int[] 
		{
			1,
			2,
			1,
			2,
			1,
			2,
			2,
			2,
			1
		},
		new int[] 
		{
			2,
			1,
			1,
			1,
			1,
			2,
			2,
			1,
			2
		},
		new int[] 
		{
			2,
			1,
			2,
			1,
			1,
			2,
			1,
			1,
			2
		},
		new int[] 
		{
			1,
			2,
			2,
			2,
			1,
			2,
			2,
			1,
			2
		},
		new int[] 
		{
			2,
			2,
			1,
			1,
			1,
			1,
			1,
			2,
			2
		},
		new int[] 
		{
			1,
			2,
			2,
			1,
			1,
			1,
			2,
			1,
			2
		},
		new int[] 
		{
			2,
			1,
			2,
			1,
			1,
			2,
			1,
			2,
			2
		},
		new int[] 
		{
			2,
			1,
			2,
			2,
			1,
			1,
			2,
			2,
			1
		},
		new int[] 
		{
			1,
			2,
			2,
			1,
			1,
			2,
			2,
			2,
			2
		},
		new int[] 
		{
			1,
			2,
			2,
			1,
			1,
			1,
			2,
			2,
			1
		},
		new int[] 
		{
			2,
			1,
			2,
			2,
			1,
			2,
			2,
			1,
			1
		},
		new int[] 
		{
			1,
			1,
			2,
			2,
			1,
			1,
			1,
			2,
			1
		},
		new int[] 
		{
			2,
			2,
			2,
			2,
			1,
			2,
			1,
			1,
			2
		},
		new int[] 
		{
			1,
			1,
			1,
			2,
			1,
			2,
			1,
			2,
			2
		},
		new int[] 
		{
			2,
			2,
			1,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[] 
		{
			1,
			1,
			1,
			1,
			0,
			1,
			2,
			1,
			2
		},
		new int[] 
		{
			2,
			1,
			1,
			2,
			1,
			1,
			2,
			1,
			2
		},
		new int[] 
		{
			1,
			2,
			1,
			1,
			1,
			2,
			2,
			2,
			1
		}
	};

	/// <summary>
	/// Nine rows of nine entries, so this table is square, unlike the pass and dribble tables. A
	/// row index that is valid for AreaPassTable (0 to 25) overruns this table past row 8.
	/// </summary>
	private static readonly int[][] AreaShootTable = new int[][]
	{
		new int[]
		{
			2,
			2,
			1,
			2,
			1,
			1,
			2,
			1,
			1
		},
		new int[] 
		{
			2,
			1,
			1,
			2,
			1,
			2,
			1,
			1,
			1
		},
		new int[] 
		{
			2,
			2,
			2,
			1,
			1,
			2,
			2,
			2,
			2
		},
		new int[] 
		{
			2,
			1,
			1,
			2,
			1,
			2,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			2,
			1,
			1
		},
		new int[] 
		{
			1,
			2,
			1,
			2,
			1,
			1,
			1,
			1,
			2
		},
		new int[] 
		{
			2,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[] 
		{
			1,
			1,
			1,
			2,
			1,
			2,
			2,
			1,
			1
		},
		new int[] 
		{
			2,
			1,
			1,
			1,
			1,
			2,
			1,
			1,
			1
		}
	};

	/// <summary>
	/// 69 rows of nine entries, the longest of the three area tables. The row counts are 26, 9 and
	/// 69, so a single row index cannot be used across all three tables unless it stays below 9.
	/// </summary>
	private static readonly int[][] AreaDribbleTable = new int[][]
	{
		new int[]
		{
			2,
			2,
			2,
			2,
			1,
			2,
			1,
			1,
			1
		},
		new int[]
		{
			2,
			2,
			2,
			2,
			1,
			1,
			1,
			2,
			1
		},
		new int[]
		{
			2,
			1,
			2,
			2,
			1,
			2,
			1,
			2,
			1
		},
		new int[]
		{
			2,
			2,
			2,
			1,
			1,
			2,
			1,
			1,
			2
		},
		new int[]
		{
			2,
			2,
			2,
			2,
			1,
			2,
			2,
			1,
			1
		},
		new int[]
		{
			1,
			2,
			1,
			2,
			1,
			1,
			2,
			1,
			2
		},
		new int[]
		{
			2,
			1,
			2,
			1,
			1,
			2,
			2,
			1,
			2
		},
		new int[]
		{
			1,
			1,
			2,
			2,
			1,
			2,
			1,
			1,
			2
		},
		new int[]
		{
			2,
			2,
			2,
			1,
			1,
			2,
			1,
			2,
			2
		},
		new int[]
		{
			2,
			2,
			1,
			1,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			2,
			1,
			2,
			2,
			1,
			2,
			1,
			1,
			2
		},
		new int[]
		{
			2,
			1,
			2,
			1,
			1,
			1,
			2,
			1,
			1
		},
		new int[]
		{
			2,
			2,
			1,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			2,
			2,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			2,
			1,
			2,
			2,
			1,
			1,
			2,
			2,
			2
		},
		new int[]
		{
			2,
			1,
			2,
			1,
			1,
			2,
			1,
			1,
			1
		},
		new int[]
		{
			2,
			1,
			1,
			2,
			1,
			2,
			1,
			2,
			1
		},
		new int[]
		{
			2,
			1,
			2,
			1,
			1,
			2,
			2,
			2,
			1
		},
		new int[]
		{
			2,
			2,
			1,
			1,
			1,
			2,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			2,
			1,
			2,
			1,
			1,
			1,
			2,
			1
		},
		new int[]
		{
			2,
			1,
			1,
			2,
			1,
			2,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			2,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			2,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			2,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			2,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			2,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			2,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			2,
			2,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			2,
			1,
			1,
			1,
			2,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			2,
			1,
			1
		},
		new int[]
		{
			1,
			2,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			2,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			2,
			1,
			1,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			2,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			2,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			2,
			1,
			1,
			1,
			1,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			1,
			2,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			2,
			1,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			2,
			1,
			1,
			1,
			1,
			1,
			2,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			1,
			2,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			2,
			1,
			1,
			1,
			1,
			2
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			2,
			2,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		},
		new int[]
		{
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1,
			1
		}
	};

	/// <summary>
	/// SKILL_PASS_DIR is a readonly instance field with no initializer. It is therefore 0 unless a
	/// constructor of this class assigns it, and nothing can change it after construction.
	/// </summary>
	private readonly float SKILL_PASS_DIR;

	/// <summary>
	/// Holds Vector3.zero as a struct value. Each read yields a copy, so no caller can alter the
	/// shared zero through it.
	/// </summary>
	private static readonly Vector3 VECTOR3_ZERO = Vector3.zero;

	/// <summary>
	/// Because the field is serialized, a value saved in the scene or prefab replaces this
	/// initializer of 2 when the component loads.
	/// </summary>
	[SerializeField]
	private float skillLineY = 2f;

	/// <summary>
	/// Also serialized, so the initial 25 applies only when no value has been saved. It matches
	/// FORMLINEZ numerically but is a separate field that can differ per instance.
	/// </summary>
	[SerializeField]
	private float skillLineZ = 25f;

	private int plSkillNo;

	public bool actionSkillInvocation;

	public bool captainSkillInvocation;

	private bool friendSkillInvocation;

	/// <summary>
	/// No initializer, so this public array is null until assigned.
	/// </summary>
	public int[] actionSkillInvocationList;

	private bool actionSkillNoFoul;

	private float actionSkillChargePower;

	private float actionSkillTacklePower;

	private float actionSkillGKRobRate;

	/// <summary>
	/// Null until a Dictionary is created and assigned. It is keyed by int, with one float stored
	/// per key.
	/// </summary>
	private Dictionary<int, float> actionSkillNoCheckTimeDict;

	private bool actionSkillStartFlag;

	protected GameObject actionDEFUpObj;

	private float actionDEFUpTimer;

	private float actionDEFDogFightPower;

	private float actionDEFSpeedMax;

	private float actionDEFChargePower;

	private float actionStamina;

	private float actionDefeStm;

	private float actionDefeStmTiemr;

	private float actionDogFightPower;

	public bool actionSkillCtlAutoInvocation;

	private float actionArrowDispTime;

	/// <summary>
	/// actionInvocationTimer is null until an array is assigned.
	/// </summary>
	private float[] actionInvocationTimer;

	/// <summary>
	/// These three lists are public, so Unity serializes them, and their contents can come from the
	/// Inspector rather than from code.
	/// </summary>
	public List<GameObject> actionEfect0Gos;

	public List<GameObject> actionEfect1Gos;

	public List<GameObject> actionEfect2Gos;

	private bool afEnable;

	private float afLoopTimer;

	private int afInvocationIndex;

	private int afInvocationSkillId;

	private PlayerScript.ACT_SKILL_168_REV_DIR actSkill168RevDir;

	private Vector3 actSkill168ToDirXZNml;

	private float actionShootPower;

	private float actionPassPower;

	private float actionPassCutPower;

	private float actionGkCatchPower;

	public int ActionSkillMarkCheck;

	private PlNameIconScript PlNaIcScr;

	private Vector3 actionSkillPassDir;

	private int invocationActionSkillId;

	private int invocationActionSkillLv;

	public PlayerScript.SKIP_SKILL_ON_CHECK_TYPE skipSkillOnCheckSetPlayFlag;

	/// <summary>
	/// new ParamBufData[5][] creates only the outer array, so its five inner slots start null. Each
	/// inner array must be allocated before any element is indexed, or the access throws a
	/// NullReferenceException.
	/// </summary>
	private PlayerScript.ParamBufData[][] actionParamBufData = new PlayerScript.ParamBufData[5][];

	private Soccer.Common.ActionSkillDataModel.Param[] actionSkillDataList;

	/// <summary>
	/// Six slots, matching PASSIVE_SKILL_NUM. Each starts at -1, the same value as
	/// ACTION_SKILL_ERR_ID. The array is per instance, so each player starts with its own copy.
	/// </summary>
	private int[] ActionSkillInvocationCheckedList = new int[]
	{
		-1,
		-1,
		-1,
		-1,
		-1,
		-1
	};

	/// <summary>
	/// grid is a two-dimensional array that stays null until allocated.
	/// </summary>
	private int[,] grid;

	/// <summary>
	/// From here on, many values are static readonly. They are computed once when the type
	/// initializes and shared by all players. GKGUARD_JUMP_DIST_X_LOW (8.5) is larger than
	/// GKGUARD_JUMP_DIST_X_HIGH (7.5).
	/// </summary>
	private static readonly float GKGUARD_JUMP_DIST_X_LOW = 8.5f;

	private static readonly float GKGUARD_JUMP_DIST_X_HIGH = 7.5f;

	private static readonly float GKGUARD_JUMP_DIST_Z = 4.2f;

	private static readonly float GKGUARD_JUMP_DIST_Y = 1.1f;

	private static readonly float GKGUARD_SIDE_STEP_X = 7f;

	private static readonly float GK_SIDE_STEP_TIME = 0.2f;

	private static readonly float DRIBBLE_RECHECK_TIME = 0.5f;

	private static readonly float DEFRUN_RECHECK_TIME = 0.5f;

	private static readonly float OFFRUN_RECHECK_TIME = 0.5f;

	private static readonly float TARGET_REMOVE_DIST = 12f;

	private static readonly float KEEPFORM_RECHECK_TIME = 0.25f;

	private static readonly float KEEPFORM_REMOVE_DIST = 2f;

	/// <summary>
	/// Equals KEEPFORM_REMOVE_DIST squared (2 × 2 = 4). Edit both together.
	/// </summary>
	private static readonly float KEEPFORM_REMOVE_DIST_POW2 = 4f;

	/// <summary>
	/// CMDTRBALL_TRACE_TIME and CMDROBBALL_TRACE_TIME share 0.75 but are separate fields.
	/// </summary>
	private static readonly float CMDTRBALL_TRACE_TIME = 0.75f;

	private static readonly float CMDROBBALL_TRACE_TIME = 0.75f;

	private static readonly float CENTERING_JP_DIST = 9f;

	private static readonly float TRN_DEFRUN_TIME = 1.5f;

	private static readonly float ROB_SLDDIV_TIME = 6f;

	private bool gkCatchTrapFlag;

	private bool AiIsCkVShootRate;

	private bool AiIsCkVShootRes;

	private bool AiIsCkVPassRate;

	private bool AiIsCkVPassRes;

	private bool AiIsCkVPassGridZ;

	private PlayerScript.DogFightParamCheck dogFightParamCheckDelegate;

	private PlayerScript.AIPassTargetClass[] AIPassTargets;

	/// <summary>
	/// Starts at -1 instead of the default 0, so a fresh player holds a value that no non-negative
	/// player number can equal.
	/// </summary>
	private int AIPassToPlNo = -1;

	/// <summary>
	/// Each player allocates its own AIPassKickInfo here, so changes to one player's object do not
	/// reach another player's.
	/// </summary>
	private PlayerScript.AIPassKickInfo AIPassKick = new PlayerScript.AIPassKickInfo();

	private KICKID mBaseBallKickS;

	private KICKID mBaseBallKickL;

	private Action mBaseBallKickCallback;

	private Vector3 mHomebasePosition;

	/// <summary>
	/// frontRateTbl has three entries, and frontFoulPointTbl below also has three. lrRateTbl and
	/// backRateTbl each have two, as do their foul-point partners. One index therefore stays in
	/// bounds for both tables in a pair only while these lengths match.
	/// </summary>
	private static readonly float[] frontRateTbl = new float[]
	{
		1f,
		1.5f,
		2f
	};

	private static readonly float[] lrRateTbl = new float[]
	{
		0f,
		2f
	};

	private static readonly float[] backRateTbl = new float[]
	{
		1f,
		0.5f
	};

	/// <summary>
	/// The foul-point tables each start at 0 and then rise: front 0, 4, 6; left/right 0, 4; back 0,
	/// 2.
	/// </summary>
	private static readonly int[] frontFoulPointTbl = new int[]
	{
		0,
		4,
		6
	};

	private static readonly int[] lrFoulPointTbl = new int[]
	{
		0,
		4
	};

	private static readonly int[] backFoulPointTbl = new int[]
	{
		0,
		2
	};

	private Vector3 stepInShootDirXZNml;

	/// <summary>
	/// PassiveStatusMap has no initializer and is null, while passiveStatus below is created with
	/// six elements.
	/// </summary>
	public PlayerScript.PASSIVE_STATUS[] PassiveStatusMap;

	public bool passiveSkillInvocation;

	private float overLapTimer;

	private float overLapWaitTimer;

	private int overLapPhase;

	private int passiveJpDriCount;

	private float passiveGkPressTimer;

	private bool passiveAfterChangeFlg;

	/// <summary>
	/// passiveRelease, passiveStatus, passivePhase, passiveTimer, passiveMaxTimer and
	/// passiveNowTimer are each sized 6 with a literal. Their elements start at false, the zero
	/// enum member, or 0.
	/// </summary>
	private bool[] passiveRelease = new bool[6];

	public PlayerScript.PASSIVE_STATUS[] passiveStatus = new PlayerScript.PASSIVE_STATUS[6];

	/// <summary>
	/// Copies the six values of PASSIVE_INTERVAL1 to PASSIVE_INTERVAL6 as literals in the same
	/// order. Index 0 holds 3.5 and index 5 holds 2. Editing a constant does not update this array.
	/// </summary>
	private float[] passiveInterval = new float[]
	{
		3.5f,
		3f,
		2.5f,
		2f,
		2f,
		2f
	};

	private int[] passivePhase = new int[6];

	private float[] passiveTimer = new float[6];

	private float[] passiveMaxTimer = new float[6];

	private float[] passiveNowTimer = new float[6];

	/// <summary>
	/// The six names are numbered from 1 while the array is indexed from 0. For example, index 0
	/// holds "PassiveInterval1" and index 5 holds "PassiveInterval6", so index i carries the number
	/// i + 1.
	/// </summary>
	private string[] passiveName = new string[]
	{
		"PassiveInterval1",
		"PassiveInterval2",
		"PassiveInterval3",
		"PassiveInterval4",
		"PassiveInterval5",
		"PassiveInterval6"
	};

	private int passivePressingFlag;

	private bool passiveAllRounder;

	/// <summary>
	/// Both pointers start at 0, so at the start the write and read positions are equal.
	/// </summary>
	private int passiveWritePtr;

	private int passiveReadPtr;

	/// <summary>
	/// Like actionParamBufData, only the outer array of five exists at first. Each inner array is
	/// null until allocated.
	/// </summary>
	private PlayerScript.ParamBufData[][] passiveParamBufData = new PlayerScript.ParamBufData[5][];

	private Soccer.Common.PassiveSkillDataModel.Param[] passiveSkillDataList;

	private bool InitPassiveParamFlag;

	private PlayerScript.PL_EX_SKILL_TYPE PlExSkillType;

	/// <summary>
	/// default(Vector3) is (0, 0, 0), so these initializers give the same result the fields would
	/// have had without them.
	/// </summary>
	public Vector3 OneTwoSndVec = default(Vector3);

	public Vector3 OneTwoRcvVec = default(Vector3);

	public int OneTwoSndPlNo;

	public int OneTwoRcvPlNo;

	public Vector3 OneTwoSndShotPos = default(Vector3);

	public Vector3 OneTwoSndTagPos = default(Vector3);

	public Vector3 OneTwoRcvShotPos = default(Vector3);

	public Vector3 OneTwoRcvTagPos = default(Vector3);

	public int OneTwoDuoPhase;

	public float OneTwoRcvRunSpd;

	/// <summary>
	/// The ONETWO values are readonly instance fields, fixed once construction finishes.
	/// ONETWO_SEARCH_MIN_DIST (2) is below ONETWO_SEARCH_MAX_DIST (10).
	/// </summary>
	private readonly float ONETWO_PASS_ANG = 5f;

	private readonly float ONETWO_PASS_DIST = 2f;

	private readonly float ONETWO_DRIBBLE_DIST = 1f;

	private readonly float ONETWO_RCV_RUN_DIST = 0.5f;

	private readonly float ONETWO_SEARCH_MIN_DIST = 2f;

	private readonly float ONETWO_SEARCH_MAX_DIST = 10f;

	/// <summary>
	/// The feint scale is 1.5 on X and Z but 1.2 on Y.
	/// </summary>
	private static readonly float FEINT_COLL_SCALE_X = 1.5f;

	private static readonly float FEINT_COLL_SCALE_Y = 1.2f;

	private static readonly float FEINT_COLL_SCALE_Z = 1.5f;

	private float feintActSkillNoCheckTime;

	private Vector3 mOldBallPos;

	private Vector3 mGkKeepPos;

	/// <summary>
	/// Both fields start at (2, -12, 24). They are separate struct fields, so changing one leaves
	/// the other unchanged.
	/// </summary>
	private Vector3 parablicRate1 = new Vector3(2f, -12f, 24f);

	private Vector3 parablicRate2 = new Vector3(2f, -12f, 24f);

	private bool gkMissStepDir;

	private bool gkMissStep;

	/// <summary>
	/// SetPosRate and the fields after it have initializers but are neither const nor readonly.
	/// Each player can therefore hold and change its own value at run time.
	/// </summary>
	private float SetPosRate = 0.6f;

	/// <summary>
	/// A two-element array whose entries start at 0.
	/// </summary>
	private float[] VolleyCkDistFlk = new float[2];

	private float VolleyCkDistTap = 3f;

	private float SldDivBPosAng = 40f;

	private float SldDivBDirAng = 90f;

	private float SldDivCkMinDist = 4f;

	private float SldDivCkMaxDist = 15f;

	private float BlurMaxDst = 20f;

	private float MissRngDst = 20f;

	private float VolleySkillDogFightPower;

	/// <summary>
	/// KickParamSt and KickParamMv are two separate objects per player, so writes through one are
	/// never visible through the other.
	/// </summary>
	private PlayerScript.KickParamData KickParamSt = new PlayerScript.KickParamData();

	private PlayerScript.KickParamData KickParamMv = new PlayerScript.KickParamData();

	private KICKID tKickId;

	private int tShootRepMode;

	private bool tKickCkIsActSkl;

	private bool tKickCkIsActSklMv;

	private bool tVolleyIsCancel;

	private bool tVolleyIsCancelMv;

	private Vector3 tKickDirXZNml = Vector3.zero;

	private Vector3 reBallPos;

	private Vector3 plRun;

	private Vector3 plRunor;

	private bool KickOutFlag;

	private int KickMvPhase;

	private float KickMvTimer;

	private int KickMvPhaseType;

	private float KickAtckTimer;

	private int KickStopDemoPhase;

	private float KickStopDemoTimer;

	private bool SlvDivKickOkFlag;

	/// <summary>
	/// mPhase0 starts at PlMovePhase.TACKLE rather than at the enum's zero member.
	/// </summary>
	protected PlMovePhase mPhase0 = PlMovePhase.TACKLE;

	protected int mPhase1;

	protected int mPhase2;

	protected float mTimer0;

	protected float mTimer1;

	protected float mTimer2;

	protected Vector3 mVec0 = Vector3.zero;

	protected Vector3 mVec1 = Vector3.zero;

	protected Vector3 mVec2 = Vector3.zero;

	private static readonly float BASE_LERP = 0.5f;

	private static readonly float PASSCUT_SPEED = 1f;

	private static readonly float PASSCUT_SPEED_D = 0.841471f;

	private static readonly float CURSOR_NO_CHECK_TIME = 0.5f;

	/// <summary>
	/// KICK_CANCEL_TIMER and ROB_CANCEL_TIME are both 0.
	/// </summary>
	private static readonly float KICK_CANCEL_TIMER = 0f;

	private static readonly float ROB_CANCEL_TIME = 0f;

	/// <summary>
	/// ROB_OFFSET1 to ROB_OFFSET6 rise in equal steps of 0.05, from 0.7 to 0.95.
	/// </summary>
	private static readonly float ROB_OFFSET1 = 0.7f;

	private static readonly float ROB_OFFSET2 = 0.75f;

	private static readonly float ROB_OFFSET3 = 0.8f;

	private static readonly float ROB_OFFSET4 = 0.85f;

	private static readonly float ROB_OFFSET5 = 0.9f;

	private static readonly float ROB_OFFSET6 = 0.95f;

	private bool mIsBallHitCollTrig;

	private float mKickCancelTimer;

	private bool catchSoundFlag;

	public int DebugFoulPTS;

	private bool feintDamageFlag;

	private float feintDamageKindRate;

	/// <summary>
	/// PURESSUER_TRAP_RATE and ROT_RATE are mutable instance fields, unlike the upper-case
	/// constants around them, so each player can change its own copy.
	/// </summary>
	private float PURESSUER_TRAP_RATE = 0.35f;

	private float ROT_RATE = 0.27f;

	/// <summary>
	/// TACKLE_TIME and TACKLE_WAIT_TIME are both 0.9.
	/// </summary>
	private static readonly float TACKLE_TIME = 0.9f;

	private static readonly float TACKLE_WAIT_TIME = 0.9f;

	private static readonly float TACKLE_SPEED = 1.5f;

	private static readonly float TACKLE_SPEED_D = 1.9978589f;

	private static readonly float TACKLE_RANGE = 3f;

	/// <summary>
	/// SLIDING_MIN_DIST (6) is below SLIDING_MAX_DIST (18). SldDivCkMinDist (4) and SldDivCkMaxDist
	/// (15) above form a separate, narrower pair.
	/// </summary>
	private static readonly float SLIDING_MIN_DIST = 6f;

	private static readonly float SLIDING_MAX_DIST = 18f;

	private static readonly float SLIDING_MIN_ANG = 50f;

	private bool ContactDefenseMotionFlag;

	/// <summary>
	/// These component references start null until assigned, and reading a member through any of
	/// them before then throws.
	/// </summary>
	protected SupervisionUIScript mSuperVisionScr;

	protected supervisionScript supervisionScr;

	protected KubifuriScript mKubifuriScr;

	protected FieldScript FieldScr;

	protected PlayerManagerScript PlMgrScr;

	protected GameManagerScript GameMgrScr;

	public PlStatus Param;

	private Vector3 mPlXZPos;

	protected int PlayerTm;

	protected int PlayerNo;

	protected int PlInTmNo;

	protected PlayerScript.CATEGORY PlayerCt;

	protected int TargetTm;

	protected bool IsKeeper;

	protected int PersonTeamId;

	protected bool PlEnemyFlag;

	protected bool PlInGame;

	protected bool PlAiOff;

	protected bool PlAiOff2;

	private float PlAiRobSldDivTime;

	/// <summary>
	/// The collider references are null until assigned.
	/// </summary>
	protected BoxCollider mBodyColl;

	protected BoxCollider mWallJmpColl;

	protected CapsuleCollider mGkSaveColl;

	protected BoxCollider mGkSvBoxColl;

	protected Vector3 mBodyCollCenter;

	protected Vector3 mBodyCollSize;

	protected bool KickCollOffFlag;

	protected float CollOffTimeFlag;

	protected float CollOffPaneTmFlag;

	protected float CollOffSpPnTmFlag;

	protected bool CollOffOneTwoFlag;

	protected bool ReplayCollOff;

	protected bool BaseballCollOff;

	protected bool mIsWallJmpColl;

	protected bool mIsGkSaveColl;

	protected bool mIsGkSvBoxColl;

	protected Vector3 ballHitVec;

	protected GridPoint mGridPos;

	protected GridPoint mOwnTmBallGrid;

	protected GridPoint mOppTmBallGrid;

	protected Vector3 mStartPosition;

	protected Vector3 mBasePostion;

	protected Vector3 PlChrDirXZNml;

	protected float PlChrDirAngY;

	protected float PlChrDirAngYD;

	protected Vector3 PlRunDirXZNml;

	protected float PlRunDirAngY;

	protected float PlRunDirAngYD;

	/// <summary>
	/// _transform is public and of a serializable reference type, so it may be filled from the
	/// Inspector.
	/// </summary>
	public Transform _transform;

	protected ChrAnim mAnim;

	protected int RankTBallDistXZ;

	protected int RankCPlDistXZ;

	protected int RankDefDistXZ;

	protected Vector3 ToIBallDirXZNml;

	protected float ToIBallDistXZ;

	protected Vector3 ToTBallDirXZNml;

	protected float ToTBallDistXZ;

	protected Vector3 ToCPlDirXZNml;

	protected float ToCPlDistXZ;

	/// <summary>
	/// ToOPlDirXZNml and ToOPlDistXZ are two-dimensional arrays that stay null until allocated.
	/// </summary>
	protected Vector3[,] ToOPlDirXZNml;

	protected float[,] ToOPlDistXZ;

	protected bool IsOwnPnArea;

	protected bool IsOppPnArea;

	protected bool IsSubBallHit0;

	private Vector3 SubBallHit0Size;

	private float SubBallHit0BlSize;

	private Vector3 SubBallHit0BlLocalPos;

	private bool PlBGetAtckFlag;

	private PlayerScript.PL_BGET_ATCK_TYPE PlBGetAtckType;

	private bool PlBGetDmgOff;

	private Vector3 PlBGetAtckStartPos;

	private Vector3 PlBGetDmgSize;

	public bool IsBGetHitDmg;

	/// <summary>
	/// A public reference to another PlayerScript. It is null by default.
	/// </summary>
	public PlayerScript BGetAtckPlScr;

	public PlayerScript.PL_BGET_ATCK_DIR BGetAtckDir;

	protected Vector3 DemoPos;

	protected float DemoRotY;

	protected int DemoType;

	protected ChrAnimNo DemoAnimNo;

	protected bool DemoAnimForce;

	protected string GoalAnimation;

	protected string EnemyGoalAnimation;

	protected float PlRCDrbTimer;

	protected float PlTechDrbDist;

	protected bool PlCtrlTrDisable;

	protected bool PlPassDisable;

	protected bool PlShootDisable;

	protected bool PlVKickDisable;

	protected bool PlPuniRunDisable;

	protected float m_PlBHitAdditional;

	protected float PlBHitAddTimer;

	protected PlayerStamina mStamina;

	public Soccer.Common.FeintSkillModelAbstract.Param feintSkill;

	private string overrideAnimationName;

	/// <summary>
	/// tension is serialized, so a value saved in the scene or prefab overrides the default 0.
	/// </summary>
	[SerializeField]
	private float tension;

	private PlayerScript.PL_DMG_TYPE PlDmgType;

	private bool PlDmgDirFlag;

	private Vector3 PlDmdDirNmlVec;

	private PlayerScript.PL_TKL_TYPE PlTklType;

	private float TklNoCkTimer;

	private PlayerScript TklTargetPlScr;

	private bool Act170Active;

	/// <summary>
	/// Starts at -1 instead of 0.
	/// </summary>
	private int ActSklTpTmpIndex = -1;

	private PlayerScript.PL_SLD_TYPE PlSldType;

	private Vector3 PlSldDirXZNml;

	public PlayerScript.PL_DOGFIGHT_STS PlDogFightSts;

	public int playerLevel;

	public float cursorNoCheckTime;

	public int foulCount;

	public int foulBasePoint;

	public bool yellowCardFlag;

	public float chaseSpeedRate;

	public bool noMarkFlag;

	public float noMarkTimer;

	public float markTimer;

	public int markCount;

	public float markWaitTimer;

	public bool sweatOutDisable;

	public GameObject sweatGo;

	public float backStepTimer;

	public float backStepCancelTimer;

	public float aiGkNoReactionTImer;

	public float aiGkNoReactionTImer2;

	public float ballKeepTimer;

	public bool isSetplayOwn;

	public bool isShootMark;

	public bool aiPtsActRepeatFlag;

	public bool isMarked0;

	public bool isNearEmBlurCk;

	public PlayerScript.AIActPointClass.PtsAct plAiPtsAct;

	public bool wallJumpRequest;

	public bool wallPosition;

	public bool wallTimeZero;

	public int throwInMarkNo;

	public int throwInRunKind;

	public int oldOffenceTeam;

	public float offenceChangeTimer;

	public bool offenceChangeFlag;

	public bool offenceChangeCancelFlag;

	/// <summary>
	/// runOkRange is a Rect struct, and without an initializer its position and size are all zero.
	/// </summary>
	public Rect runOkRange;

	public bool actionSkillDisable;

	private float chargeWaitTimer;

	private bool chargeSetFlag;

	private float AIShootNoCheckTimer;

	private float AIActionSkillWaitTimer;

	private float trapNoMissTimer;

	private float gkVsJumpTImer;

	private float runUpTimer;

	private float runUpRate;

	private float dogFightPowerUpTimer;

	private float dogFightPowerUpRate;

	private float feintDamageTimer;

	private int feintDamageKind;

	private float gkHandBallTimer;

	private float kickLineAngY;

	private float kickLineScaY;

	private float kickLineScaZ;

	private bool kickLineCurveOff;

	public bool kickLineOn;

	public int kickLineType;

	private bool kickLinePhase;

	private float ballRobCancelTimer;

	private bool specialFKFlag;

	private float trnRunUpRate;

	public float plAdvantageTimer;

	private float mPlVlyFlagTimer;

	private float gkNoReactionTimer;

	private float foulPointUpTimer;

	private int foulPointUpPoint;

	private float foulPointUpActTimer;

	private int foulPointUpActPoint;

	private bool gkBallKeepFlag;

	private float gkBallKeepTimer;

	private float gkFlyOutCheckTimer;

	private int gkAngerKind;

	private bool IsActSklTmBlk;

	public bool IsChangeMember;

	public int ChangeRound;

	public int ChangeTime;

	private bool PlPkPsvSklOn;

	private float PlPkPsvSklKp;

	private float PlPkPsvSklTimer;

	private int PlPkPsvSklIndex;

	private float PlOneTwoPassDisTimer;

	private PlayerScript.GK_JMP_TYPE GkAsSaveJmpType;

	private PlayerScript.GK_AS_SAVE_TYPE GkAsSaveType;

	private int DefStyle;

	private bool OffsideEnable;

	private float OffsideArea;

	private Vector3 OffsidePosition;

	private Vector3 KeepFormPosition;

	private int AIPassCkedGridX;

	private int AIPassCkedGridZ;

	private bool AIShotBlkCkFlag;

	private float[] AIPassDirPointAr = new float[8];

	private bool[] AIShotDir16BlkAr = new bool[16];

	private bool AIVlShootContrast;

	private Vector3 AIVlShootDirXZNml = Vector3.zero;

	private bool AIPassRobBall;

	private bool ForceClrKick;

	private bool GKHandBall;

	private bool GKCollChangeFlag;

	private int GKJumpDir;

	private int GKJumpKind;

	private bool GKKickRequest;

	private bool GkIsTargetShootFlag;

	private bool GkIsTargetShooting;

	public bool captainInCharge;

	public bool PKInCharge;

	public bool CKInCharge;

	public bool FKInCharge;

	private bool IsKickTarget;

	private int PlAIKind;

	private int PlAIType;

	private GameObject LookDirGo;

	private bool LookDirFlag;

	private bool KickDisable;

	private int GoalCount;

	private bool IsMoveRun;

	private float RunTime;

	private float NoRunTime;

	private float RunInertiaPow;

	private Vector3 RunInertiaVec;

	private float RunInertiaOffSpd;

	private PlayerScript.RUN_TYPE RunType;

	private Vector3 RunTargetPos;

	private bool IsActSklDemoOn;

	private TimeManager timeManager;

	public bool TrainingTmpFlag;

	private bool BodyHitDisable;

	private bool IsHitPlPl;

	private float MostNearDist;

	private int MostNearTmNo;

	private int MostNearPlNo;

	private bool ReplayNoBodyHit;

	/// <summary>
	/// KP_BALL_COLL_ON_DIST (31) is almost four times PL_BALL_COLL_ON_DIST (8).
	/// </summary>
	private static readonly float PL_BALL_COLL_ON_DIST = 8f;

	private static readonly float KP_BALL_COLL_ON_DIST = 31f;

	private static readonly float HIT_BY_RANGE = 2f;

	/// <summary>
	/// These hold Unity's forward (0, 0, 1) and back (0, 0, -1) vectors as static struct copies.
	/// </summary>
	private static readonly Vector3 VECTOR3_FORWARD = Vector3.forward;

	private static readonly Vector3 VECTOR3_BACK = Vector3.back;

	/// <summary>
	/// SLIDING_ATCK_TIME and SLDACTSKL_ATCK_TIME share 1.2, and SLIDING_ATCK_TIME2 is shorter at
	/// 0.8.
	/// </summary>
	private static readonly float SLIDING_ATCK_TIME = 1.2f;

	private static readonly float SLIDING_ATCK_TIME2 = 0.8f;

	private static readonly float SLDACTSKL_ATCK_TIME = 1.2f;

	/// <summary>
	/// Body collider defaults: a unit cube centred 0.25 above the origin. As static readonly
	/// structs, they are copied on each read, so assigning one to a collider cannot modify the
	/// shared default.
	/// </summary>
	private static readonly Vector3 PL_BODY_COLL_CENTER = new Vector3(0f, 0.25f, 0f);

	private static readonly Vector3 PL_BODY_COLL_SIZE = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// NO_HIT_ANGLE is readonly at 100. NO_HIT_ANGLE_COS has no initializer, so it is 0 until
	/// assigned.
	/// </summary>
	private readonly float NO_HIT_ANGLE = 100f;

	private float NO_HIT_ANGLE_COS;

	private float BallCollStayTimer;

	/// <summary>
	/// Each player gets its own empty dictionary mapping a string to a list of floats.
	/// </summary>
	private Dictionary<string, List<float>> baseField = new Dictionary<string, List<float>>();

	/// <summary>
	/// The fifteen Add fields and the fifteen Mul fields below share the same suffixes in the same
	/// order, from ShootPower through DogFightPower. All thirty start at 0.
	/// </summary>
	private float passiveShootPowerAdd;

	private float passiveShootAbilityAdd;

	private float passiveDribbleMaxSpeedAdd;

	private float passiveDefenseAdd;

	private float passivePassCutAdd;

	private float passiveSpeedMaxAdd;

	private float passivePassBlurAdd;

	private float passiveBallKeepPowerAdd;

	private float passiveTensionAdd;

	private float passiveStaminaSubAdd;

	private float passiveGkCatchPowerAdd;

	private float passiveGkColliderSizeAdd;

	private float passivePassPowerAdd;

	private float passiveShootRangeAdd;

	private float passiveDogFightPowerAdd;

	private float passiveShootPowerMul;

	private float passiveShootAbilityMul;

	private float passiveDribbleMaxSpeedMul;

	private float passiveDefenseMul;

	private float passivePassCutMul;

	private float passiveSpeedMaxMul;

	private float passivePassBlurMul;

	private float passiveBallKeepPowerMul;

	private float passiveTensionMul;

	private float passiveStaminaSubMul;

	private float passiveGkCatchPowerMul;

	private float passiveGkColliderSizeMul;

	private float passivePassPowerMul;

	private float passiveShootRangeMul;

	private float passiveDogFightPowerMul;

	/// <summary>
	/// The passivePts fields and passiveBallGetPriorityLv also start at 0.
	/// </summary>
	private float passivePtsShoot;

	private float passivePtsPass;

	private float passivePtsCharge;

	private float passivePtsKeepForm;

	private float passivePtsRobBall;

	private float passivePtsDribble;

	private float passivePtsDefRun;

	private float passivePtsOffRun;

	private float passiveBallGetPriorityLv;

	/// <summary>
	/// From here on, the random values form numbered groups. Each group has five RANDOM_TIME values
	/// that never decrease and four RANDAM_RATE values. For example, group 0 pairs times 0.4, 0.8,
	/// 1.2, 1.7, 2 with rates 0.02, 0.05, 0.08, 0.1.
	/// </summary>
	private static readonly float RANDOM_TIME0 = 0.4f;

	private static readonly float RANDOM_TIME1 = 0.8f;

	private static readonly float RANDOM_TIME2 = 1.2f;

	private static readonly float RANDOM_TIME3 = 1.7f;

	private static readonly float RANDOM_TIME4 = 2f;

	private static readonly float RANDAM_RATE0 = 0.02f;

	private static readonly float RANDAM_RATE1 = 0.05f;

	private static readonly float RANDAM_RATE2 = 0.08f;

	private static readonly float RANDAM_RATE3 = 0.1f;

	/// <summary>
	/// Group 1 has the narrowest time spread, from 0.25 to 1.15, and the smallest rates, 0.01 to
	/// 0.03.
	/// </summary>
	private static readonly float RANDOM_TIME10 = 0.25f;

	private static readonly float RANDOM_TIME11 = 0.5f;

	private static readonly float RANDOM_TIME12 = 0.75f;

	private static readonly float RANDOM_TIME13 = 0.95f;

	private static readonly float RANDOM_TIME14 = 1.15f;

	private static readonly float RANDAM_RATE10 = 0.01f;

	private static readonly float RANDAM_RATE11 = 0.015f;

	private static readonly float RANDAM_RATE12 = 0.02f;

	private static readonly float RANDAM_RATE13 = 0.03f;

	/// <summary>
	/// Groups 2 and 3 share the times 0.2, 0.4, 0.6, 0.9, 1.1 but use different rates.
	/// </summary>
	private static readonly float RANDOM_TIME20 = 0.2f;

	private static readonly float RANDOM_TIME21 = 0.4f;

	private static readonly float RANDOM_TIME22 = 0.6f;

	private static readonly float RANDOM_TIME23 = 0.9f;

	private static readonly float RANDOM_TIME24 = 1.1f;

	private static readonly float RANDAM_RATE20 = 0.1f;

	private static readonly float RANDAM_RATE21 = 0.15f;

	private static readonly float RANDAM_RATE22 = 0.2f;

	private static readonly float RANDAM_RATE23 = 0.25f;

	private static readonly float RANDOM_TIME30 = 0.2f;

	private static readonly float RANDOM_TIME31 = 0.4f;

	private static readonly float RANDOM_TIME32 = 0.6f;

	private static readonly float RANDOM_TIME33 = 0.9f;

	private static readonly float RANDOM_TIME34 = 1.1f;

	private static readonly float RANDAM_RATE30 = 0.05f;

	private static readonly float RANDAM_RATE31 = 0.1f;

	private static readonly float RANDAM_RATE32 = 0.15f;

	private static readonly float RANDAM_RATE33 = 0.17f;

	/// <summary>
	/// Groups 4 and 5 share the times 0.2 to 1 in steps of 0.2. Group 5's rates climb much faster,
	/// reaching 0.38 against 0.17.
	/// </summary>
	private static readonly float RANDOM_TIME40 = 0.2f;

	private static readonly float RANDOM_TIME41 = 0.4f;

	private static readonly float RANDOM_TIME42 = 0.6f;

	private static readonly float RANDOM_TIME43 = 0.8f;

	private static readonly float RANDOM_TIME44 = 1f;

	private static readonly float RANDAM_RATE40 = 0.05f;

	private static readonly float RANDAM_RATE41 = 0.1f;

	private static readonly float RANDAM_RATE42 = 0.15f;

	private static readonly float RANDAM_RATE43 = 0.17f;

	private static readonly float RANDOM_TIME50 = 0.2f;

	private static readonly float RANDOM_TIME51 = 0.4f;

	private static readonly float RANDOM_TIME52 = 0.6f;

	private static readonly float RANDOM_TIME53 = 0.8f;

	private static readonly float RANDOM_TIME54 = 1f;

	private static readonly float RANDAM_RATE50 = 0.05f;

	private static readonly float RANDAM_RATE51 = 0.13f;

	private static readonly float RANDAM_RATE52 = 0.25f;

	private static readonly float RANDAM_RATE53 = 0.38f;

	/// <summary>
	/// Group 6 has its largest rates (0.2 to 0.5) and its closest late times (0.6, 0.7, 0.8).
	/// </summary>
	private static readonly float RANDOM_TIME60 = 0.2f;

	private static readonly float RANDOM_TIME61 = 0.4f;

	private static readonly float RANDOM_TIME62 = 0.6f;

	private static readonly float RANDOM_TIME63 = 0.7f;

	private static readonly float RANDOM_TIME64 = 0.8f;

	private static readonly float RANDAM_RATE60 = 0.2f;

	private static readonly float RANDAM_RATE61 = 0.3f;

	private static readonly float RANDAM_RATE62 = 0.4f;

	private static readonly float RANDAM_RATE63 = 0.5f;

	/// <summary>
	/// The RANDOM_PTIME and RANDAM_PRATE groups follow the same five-times, four-rates layout as
	/// the groups above, under separate names.
	/// </summary>
	private static readonly float RANDOM_PTIME0 = 0.35f;

	private static readonly float RANDOM_PTIME1 = 0.55f;

	private static readonly float RANDOM_PTIME2 = 0.85f;

	private static readonly float RANDOM_PTIME3 = 1.1f;

	private static readonly float RANDOM_PTIME4 = 1.3f;

	private static readonly float RANDAM_PRATE0 = 0.02f;

	private static readonly float RANDAM_PRATE1 = 0.04f;

	private static readonly float RANDAM_PRATE2 = 0.06f;

	private static readonly float RANDAM_PRATE3 = 0.08f;

	/// <summary>
	/// Group 1 here is the only group whose rates fall rather than rise: 0.06, 0.05, 0.04, 0.03.
	/// Its times are also the shortest, from 0.05 to 0.4.
	/// </summary>
	private static readonly float RANDOM_PTIME10 = 0.05f;

	private static readonly float RANDOM_PTIME11 = 0.125f;

	private static readonly float RANDOM_PTIME12 = 0.2f;

	private static readonly float RANDOM_PTIME13 = 0.325f;

	private static readonly float RANDOM_PTIME14 = 0.4f;

	private static readonly float RANDAM_PRATE10 = 0.06f;

	private static readonly float RANDAM_PRATE11 = 0.05f;

	private static readonly float RANDAM_PRATE12 = 0.04f;

	private static readonly float RANDAM_PRATE13 = 0.03f;

	/// <summary>
	/// Groups 2 to 5 share the times 0.25, 0.35, 0.5, 0.75, 0.85 and differ only in their rates.
	/// </summary>
	private static readonly float RANDOM_PTIME20 = 0.25f;

	private static readonly float RANDOM_PTIME21 = 0.35f;

	private static readonly float RANDOM_PTIME22 = 0.5f;

	private static readonly float RANDOM_PTIME23 = 0.75f;

	private static readonly float RANDOM_PTIME24 = 0.85f;

	private static readonly float RANDAM_PRATE20 = 0.07f;

	private static readonly float RANDAM_PRATE21 = 0.11f;

	private static readonly float RANDAM_PRATE22 = 0.15f;

	private static readonly float RANDAM_PRATE23 = 0.19f;

	private static readonly float RANDOM_PTIME30 = 0.25f;

	private static readonly float RANDOM_PTIME31 = 0.35f;

	private static readonly float RANDOM_PTIME32 = 0.5f;

	private static readonly float RANDOM_PTIME33 = 0.75f;

	private static readonly float RANDOM_PTIME34 = 0.85f;

	private static readonly float RANDAM_PRATE30 = 0.05f;

	private static readonly float RANDAM_PRATE31 = 0.07f;

	private static readonly float RANDAM_PRATE32 = 0.1f;

	private static readonly float RANDAM_PRATE33 = 0.11f;

	private static readonly float RANDOM_PTIME40 = 0.25f;

	private static readonly float RANDOM_PTIME41 = 0.35f;

	private static readonly float RANDOM_PTIME42 = 0.5f;

	private static readonly float RANDOM_PTIME43 = 0.75f;

	private static readonly float RANDOM_PTIME44 = 0.85f;

	private static readonly float RANDAM_PRATE40 = 0.07f;

	private static readonly float RANDAM_PRATE41 = 0.09f;

	private static readonly float RANDAM_PRATE42 = 0.11f;

	private static readonly float RANDAM_PRATE43 = 0.12f;

	private static readonly float RANDOM_PTIME50 = 0.25f;

	private static readonly float RANDOM_PTIME51 = 0.35f;

	private static readonly float RANDOM_PTIME52 = 0.5f;

	private static readonly float RANDOM_PTIME53 = 0.75f;

	private static readonly float RANDOM_PTIME54 = 0.85f;

	private static readonly float RANDAM_PRATE50 = 0.09f;

	private static readonly float RANDAM_PRATE51 = 0.16f;

	private static readonly float RANDAM_PRATE52 = 0.3f;

	private static readonly float RANDAM_PRATE53 = 0.43f;

	/// <summary>
	/// Group 6 has the same first three times as groups 2 to 5 but ends at 0.55 and 0.6. Its rates
	/// (0.15 to 0.45) are the highest of the P groups.
	/// </summary>
	private static readonly float RANDOM_PTIME60 = 0.25f;

	private static readonly float RANDOM_PTIME61 = 0.35f;

	private static readonly float RANDOM_PTIME62 = 0.5f;

	private static readonly float RANDOM_PTIME63 = 0.55f;

	private static readonly float RANDOM_PTIME64 = 0.6f;

	private static readonly float RANDAM_PRATE60 = 0.15f;

	private static readonly float RANDAM_PRATE61 = 0.25f;

	private static readonly float RANDAM_PRATE62 = 0.35f;

	private static readonly float RANDAM_PRATE63 = 0.45f;
}
