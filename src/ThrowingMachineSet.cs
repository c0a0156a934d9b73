/*
 * Chooses which machine and launch preset fire next and drives them. Either Init fills
 * mMachines[side][machine] from this object's children and mThrowPoints[side][machine][preset]
 * from each machine's throwPoint children, then resets the indices. PlayAnime picks a random
 * machine and preset on one side and starts easing that machine toward the preset. Update returns
 * to IDLE once the easing ends. Throw fires using the indices PlayAnime stored, so it expects
 * PlayAnime to have run.
 */
using UnityEngine;
using Soccer.Common;

public class ThrowingMachineSet : MonoBehaviour
{
	private enum MACHINE_STATE
	{
		IDLE,
		PLAY_ANIME,
	}

	/// <summary>
	/// Indexed by difficulty 0 to 4 and gives which child set is kept; for example, difficulty 3
	/// keeps child 1.
	/// </summary>
	readonly int[] USE_SET_TBL = new int[]{ 0, 0, 1, 1, 2 };
	/// <summary>
	/// Per difficulty, lists which preset indices under a machine may be chosen; difficulty 2
	/// allows presets 0 and 1.
	/// </summary>
	readonly bool[][] USE_SPEED_TBL =
	{
		new bool[]{ true, false, false },
		new bool[]{ false, true, false },
		new bool[]{ true, true, false },
		new bool[]{ false, true, true },
		new bool[]{ true, true, true },
	};

	ThrowingMachine[][] mMachines;
	ThrowingMachinePoint[][][] mThrowPoints;

	MACHINE_STATE mState;

	int mMachineDirIdx;
	int mMachineIdx;
	int mThrowPointIdx;

	public bool isPlayAnime { get { return mState == MACHINE_STATE.PLAY_ANIME; } }

	void Awake()
	{
		mState = MACHINE_STATE.IDLE;
	}

	void Update()
	{
		switch (mState)
		{
		case MACHINE_STATE.IDLE:
			break;

		case MACHINE_STATE.PLAY_ANIME:
			{
				ThrowingMachine machine = mMachines[mMachineDirIdx][mMachineIdx];
				if (!machine.anime.isPlaying) mState = MACHINE_STATE.IDLE;
			}
			break;
		}
	}

	/// <summary>
	/// mVÌ­Ë®é³mêÝ
	/// </summary>
	/// <param name="difficult">sEÈEÔÈEä®Èü®É']äàËKvÆÈé</param>
	public void Init(int difficult)
	{
		Transform machine_set_root = null;

		// g¤mVÌÝèðc·
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);

			// Requires difficult in 0..4 and at least USE_SET_TBL[difficult] + 1 children, so that
			// machine_set_root gets set.
			bool is_active = (i == USE_SET_TBL[difficult]);
			if (is_active)
			{
				machine_set_root = child;
			}
			else
			{
				// Destroy is deferred to the end of the frame, so childCount and the GetChild
				// indices stay stable during this loop.
				Destroy(child.gameObject);
			}
		}

		// mVÌ®
		mMachines = new ThrowingMachine[machine_set_root.childCount][];
		for (int i = 0; i < machine_set_root.childCount; i++)
		{
			Transform child = machine_set_root.GetChild(i);
			// Each child of the kept set is one side (index 0 or 1 in PlayAnime) and holds that
			// side's machines.
			mMachines[i] = child.GetComponentsInChildren<ThrowingMachine>();
		}

		// \
		mThrowPoints = new ThrowingMachinePoint[mMachines.Length][][];
		for (int di = 0; di < mMachines.Length; di++)
		{
			ThrowingMachine[] machines = mMachines[di];

			mThrowPoints[di] = new ThrowingMachinePoint[machines.Length][];
			for (int mi = 0; mi < machines.Length; mi++)
			{
				ThrowingMachine machine = machines[mi];

				// XgÌæÖo
				ThrowingMachinePoint[] points = machine.throwPoint.GetComponentsInChildren<ThrowingMachinePoint>();

				// Û·±ÆÌüÉ©©Qîß
				int useCount = 0;
				for (int pi = 0; pi < points.Length; pi++)
				{
					// Counts first so the array is sized exactly; difficulty 3 over three presets
					// gives useCount 2, filled below with presets 1 and 2 at slots 0 and 1.
					if (USE_SPEED_TBL[difficult][pi]) useCount++;
				}

				// mp
				mThrowPoints[di][mi] = new ThrowingMachinePoint[useCount];

				// Ûçßµ°Xðì¬
				int n = 0;
				for (int pi = 0; pi < points.Length; pi++)
				{
					if (USE_SPEED_TBL[difficult][pi])
					{
						mThrowPoints[di][mi][n] = points[pi];
						n++;
					}
				}
			}
		}

		// mVàú»
		foreach (var machines in mMachines)
		{
			foreach (var machine in machines)
			{
				// Machines already built in their Awake keep their pieces; Init only rebuilds
				// missing ones.
				machine.Init();
			}
		}

		mMachineDirIdx = 0;
		mMachineIdx = 0;
		mThrowPointIdx = 0;
		mState = MACHINE_STATE.IDLE;
	}
    
    /// <summary>
    /// mVÌ·³kW
    /// </summary>
    /// <param name="machinePlaceInfos"></param>
    public void Init(MachinePlaceInfo[] machinePlaceInfos)
    {
        Transform machine_set_root = transform;

        mMachines = new ThrowingMachine[machine_set_root.childCount][];
        for (int i = 0; i < machine_set_root.childCount; i++)
        {
            Transform child = machine_set_root.GetChild(i);
            mMachines[i] = child.GetComponentsInChildren<ThrowingMachine>();
            // Only the first machine of each side is moved, using the entry with the same index,
            // so machinePlaceInfos needs at least one entry per child; the yaw is set in world
            // space.
            mMachines[i][0].transform.localPosition = machinePlaceInfos[i].pos;
            mMachines[i][0].transform.rotation= Quaternion.Euler(new Vector3(0.0f, machinePlaceInfos[i].angle, 0.0f));
        }

        // \
        mThrowPoints = new ThrowingMachinePoint[mMachines.Length][][];
        for (int di = 0; di < mMachines.Length; di++)
        {
            ThrowingMachine[] machines = mMachines[di];

            mThrowPoints[di] = new ThrowingMachinePoint[machines.Length][];
            for (int mi = 0; mi < machines.Length; mi++)
            {
                ThrowingMachine machine = machines[mi];
                
                // Applied before the presets are collected, so they already carry the configured
                // power, spread and pitch; every preset is kept here.
                machine.SetMachineParam(machinePlaceInfos[di].machineParam);

                // XgÌæÖo
                ThrowingMachinePoint[] points = machine.throwPoint.GetComponentsInChildren<ThrowingMachinePoint>();

                // mp
                mThrowPoints[di][mi] = new ThrowingMachinePoint[points.Length];

                // Ûçßµ°Xðì¬
                for (int pi = 0; pi < points.Length; pi++)
                {
                    mThrowPoints[di][mi][pi] = points[pi];
                }
            }
        }

        // mVàú»
        foreach (var machines in mMachines)
        {
            foreach (var machine in machines)
            {
                machine.Init();
            }
        }

        mMachineDirIdx = 0;
        mMachineIdx = 0;
        mThrowPointIdx = 0;
        mState = MACHINE_STATE.IDLE;
    }
    
    public void ReInit()
	{
		mMachineDirIdx = 0;
		mMachineIdx = 0;
		mThrowPointIdx = 0;

		// mVÌÊu¦ÉßµÄ½ú»
		for (int i = 0; i < mMachines.Length; i++)
		{
			foreach (var machine in mMachines[i])
			{
				// The setters snap the joints to 0 at once without easing; mState is left
				// unchanged.
				machine.shotAngleX = 0.0f;
				machine.shotAngleY = 0.0f;
			}
		}
	}

	/// <summary>
	/// mVÌA[Vð¶³·é
	/// </summary>
	public void PlayAnime(bool is_right)
	{
		// ú»
		mMachineDirIdx = is_right ? 1 : 0;
		// Side 1 is right and 0 is left; Random.Range with int bounds excludes the maximum, so
		// picks span every machine and preset on that side.
		mMachineIdx = GetThrowingMachine(mMachineDirIdx);
		mThrowPointIdx = GetThrowPoint(mMachineDirIdx, mMachineIdx);

		// WIuWFNgÌÊuüÉmVð½ú»
		ThrowingMachine machine = mMachines[mMachineDirIdx][mMachineIdx];
		ThrowingMachinePoint throw_point = mThrowPoints[mMachineDirIdx][mMachineIdx][mThrowPointIdx];

		// The yaw target gets the preset's random spread, while pitch uses the preset as is.
		machine.anime.pillarAngleY = throw_point.angleY + throw_point.GetShotAngleYBlur();
		machine.anime.pitchAngleX = throw_point.angleX;
		machine.anime.Play();

		mState = MACHINE_STATE.PLAY_ANIME;
	}

	/// <summary>
	/// mVðxÆ¶³·é
	/// </summary>
	public void Throw(bool is_mark = false)
	{
		ThrowingMachine machine = mMachines[mMachineDirIdx][mMachineIdx];
		ThrowingMachinePoint throw_point = mThrowPoints[mMachineDirIdx][mMachineIdx][mThrowPointIdx];
		machine.Throw(throw_point.power, throw_point.powerBlur, is_mark);

		// Returns to IDLE straight away, even if the joints are still easing.
		mState = MACHINE_STATE.IDLE;
	}

	int GetThrowingMachine(int dir_idx)
	{
		ThrowingMachine[] machines = mMachines[dir_idx];
		return Random.Range(0, machines.Length);
	}

	int GetThrowPoint(int dir_idx, int machine_idx)
	{
		int length = mThrowPoints[dir_idx][machine_idx].Length;
		return Random.Range(0, length);
	}
}
