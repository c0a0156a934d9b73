/*
 * Holds one launch preset, its power, power spread and yaw spread, with pitch and yaw read from
 * its own local rotation. GetShotAngleYBlur returns a uniform offset within plus or minus
 * shotAngleYBlur, or 0 when the spread is not positive.
 */
using UnityEngine;

public class ThrowingMachinePoint : MonoBehaviour
{
	public float power = 1.0f;		// VÒ
    public float powerBlur = 0.0f;  // VÒ­ç}

	public float angleX
	{
		get
		{
			return transform.localEulerAngles.x;
		}
	}

	public float angleY
	{
		get
		{
			return transform.localEulerAngles.y;
		}
	}

    public float shotAngleYBlur = 0.0f;

    /// <summary>
    /// Tpl
    /// </summary>
    /// <returns></returns>
    public float GetShotAngleYBlur()
    {
        var ret = 0.0f;
        if(shotAngleYBlur > 0.0f)
        {
            ret = UnityEngine.Random.Range(-shotAngleYBlur, shotAngleYBlur);
        }
        return ret;
    }
	
}
