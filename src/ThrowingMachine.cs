/*
 * Spawns a throwing machine's model and two effect objects under this transform, then fires the
 * scene's ball from it. Init builds each piece from its path and adds a ThrowingMachineAnime to
 * the model. The angle properties and the throw all read that component, so Init (run by Awake)
 * must come first. Throw shows the omen effect, then one second later shows the firing effect and
 * launches the ball. The launch uses the model's yaw, pitch and ball position, and both effects
 * are hidden two seconds after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soccer.Common;

public class ThrowingMachine : MonoBehaviour
{
    /// <summary>
    /// Parent of this machine's ThrowingMachinePoint presets; ThrowingMachineSet collects its
    /// children from here.
    /// </summary>
    public Transform throwPoint;

    public string machine_AB_Path = string.Empty;

    public string effectOmen_AB_Path = string.Empty;

    public string effectFiring_AB_Path = string.Empty;

    GameObject mMachine;
    ThrowingMachineAnime mAnime;
    GameObject mMachineOmen;
    GameObject mMachineFiring;

    public ThrowingMachineAnime anime { get { return mAnime; } }
    public float shotAngleX
    {
        get
        {
            return mAnime.shotAngleX;
        }
        set
        {
            mAnime.shotAngleX = value;
        }
    }

    public float shotAngleY
    {
        get
        {
            return mAnime.shotAngleY;
        }
        set
        {
            mAnime.shotAngleY = value;
        }
    }

    void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Unity's bool check is false for missing or destroyed objects, so calling Init again, as
        // ThrowingMachineSet does after Awake, only rebuilds pieces that are gone.
        if (!mMachine)
        {
            mMachine = TrainingObjectSetup.InstantiateObject(machine_AB_Path);
            // worldPositionStays false plus the resets below put each piece exactly at this
            // machine's origin with its own scale.
            mMachine.transform.SetParent(transform, false);
            mMachine.transform.localPosition = Vector3.zero;
            mMachine.transform.localRotation = Quaternion.identity;
            mMachine.transform.localScale = Vector3.one;

            mAnime=mMachine.AddComponent<ThrowingMachineAnime>();
        }

        if(!mMachineOmen)
        {
            mMachineOmen = TrainingObjectSetup.InstantiateObject(effectOmen_AB_Path);
            mMachineOmen.transform.SetParent(transform, false);
            mMachineOmen.transform.localPosition = Vector3.zero;
            mMachineOmen.transform.localRotation = Quaternion.identity;
            mMachineOmen.transform.localScale = Vector3.one;
            mMachineOmen.SetActive(false);
        }

        if(!mMachineFiring)
        {
            mMachineFiring = TrainingObjectSetup.InstantiateObject(effectFiring_AB_Path);
            mMachineFiring.transform.SetParent(transform, false);
            mMachineFiring.transform.localPosition = Vector3.zero;
            mMachineFiring.transform.localRotation = Quaternion.identity;
            mMachineFiring.transform.localScale = Vector3.one;
            mMachineFiring.SetActive(false);
        }
    }

    public void SetMachineParam(MachineParam[] machineParams)
    {
        // Copies preset i onto the i-th ThrowingMachinePoint found under this object in hierarchy
        // order; the preset angle becomes a pure X (pitch) local rotation, which
        // ThrowingMachinePoint.angleX later reads back.
        ThrowingMachinePoint[] throwingMachinePoint = gameObject.GetComponentsInChildren<ThrowingMachinePoint>();
        for (var i = 0; i < machineParams.Length; i++)
        {
            throwingMachinePoint[i].power = machineParams[i].power;
            throwingMachinePoint[i].powerBlur = machineParams[i].powerBlur;
            throwingMachinePoint[i].shotAngleYBlur = machineParams[i].angleBlur;
            throwingMachinePoint[i].transform.localRotation = Quaternion.Euler(new Vector3(machineParams[i].angle, 0.0f, 0.0f));
        }
    }

    public void Throw(float power, float power_blur = 0.0f, bool is_mark = false)
    {
        StartCoroutine(ThrowAnimation(power, power_blur, is_mark));
    }

    IEnumerator ThrowAnimation(float power, float power_blur = 0.0f, bool is_mark = false)
    {
        mMachineOmen.SetActive(true);
		mMachineOmen.transform.localPosition = new Vector3(0.0f, mAnime.throwPos.y, 0.0f);
		mMachineOmen.transform.localRotation = Quaternion.Euler(0, mAnime.shotAngleY, 0);
        // The omen stays up alone for one second before the shot, and its rotation carries only
        // yaw.
        yield return new WaitForSeconds(1.0f);

        mMachineFiring.SetActive(true);
		mMachineFiring.transform.localPosition = new Vector3(0.0f, mAnime.throwPos.y, 0.0f);
		mMachineFiring.transform.localRotation = Quaternion.Euler(mAnime.shotAngleX, mAnime.shotAngleY, 0);
        Singleton<SoundUtil>.I.CallSysSE_Town_Installation();

		// Horizontal aim: this machine's world forward turned by the pillar yaw about world Y.
		Vector3 dirXZ = Quaternion.Euler(0, mAnime.shotAngleY, 0) * transform.forward;

		BallScript ballScr = Singleton<GameManagerScript>.I.GetBallScr();
		ballScr.SetNoFitBallPos(mAnime.throwPos);
		Vector3 ballPos = ballScr.transform.position;
		ballPos.y = mAnime.throwPos.y;
		ballScr.transform.position = ballPos;
		float angX = mAnime.shotAngleX;
		// Pitch read from localEulerAngles lies in 0..360, so values above 90 are folded: 350
		// gives 350 % 90 = 80, then 90 - 80 = 10.
		if (angX > 90.0f)
		{
			angX = 90.0f - (angX % 90.0f);
		}
        // Spread is uniform: power 10 with blur 2 launches at anywhere from 8 to 12.
        if(power_blur > 0.0f)
        {
            var blur = UnityEngine.Random.Range(-power_blur, power_blur);
            power += blur;
        }
		ballScr.ShotByDirParams(dirXZ.normalized, angX, power ,is_mark);

        // Both effects hide together two seconds after the shot, three seconds after Throw.
        yield return new WaitForSeconds(2.0f);
        mMachineOmen.SetActive(false);
        mMachineFiring.SetActive(false);
    }

}
