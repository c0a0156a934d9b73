/*
 * Shows a full-screen colored overlay that fades in, holds, then fades out and destroys itself.
 * Setup gives a timed hold (Type 0), while SetUpStep holds until SetFadeStep is called (Type 1).
 * Update advances alpha using real time, so time scaling does not slow it, and the object survives
 * scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Common;

public class FadeFilterScript : MonoBehaviour
{
	public enum FADE_STS
	{
		OUT,
		STOP,
		IN,
	}
	
	[SerializeField]
	private GameObject PanelGo;
	private Image ImgPanel;
	
	private float KeepTime;
	private float TargetAlpha;
	/// <summary>
	/// Type 0 is timed and Type 1 is stepped. Phase 0 fades in, 1 holds and 2 fades out.
	/// </summary>
	private int Type;
	private int Phase;
	private FADE_STS FadeSts;
	
	private float AddAlpha1;
	private float AddAlpha2;
	
	private float NowAlpha;
	
	private float RealTimeTmp;
	
	private Color mFadeColor = Color.black;
	
	private void Awake()
	{
        Canvas canvas = GetComponent<Canvas>();
        if(canvas != null)
        {
            Singleton<UI_CameraManager>.I.ChangeRenderModeCamera(GetComponent<Canvas>());
        }
        // PanelGo must be assigned and carry an Image, because every alpha change is written to
        // it.
        ImgPanel = PanelGo.GetComponent<Image>();
	}
    
	public void Setup( float targetAlpha, float fadeInTime, float keepTime, float fadeOutTime )
	{
		Setup(targetAlpha,fadeInTime,keepTime,fadeOutTime,Color.black);
	}
    
    public void Setup( float targetAlpha, float fadeInTime, float keepTime, float fadeOutTime, Color color)
	{
        mFadeColor = color;
        Color ncolor = color;

		KeepTime = keepTime;
		TargetAlpha = targetAlpha;
		Type = 0;
		// A fade-in time of zero or less jumps straight to the target alpha and the hold phase.
		if( fadeInTime <= 0.0f )
		{
			ncolor.a = targetAlpha;
			NowAlpha = ncolor.a;
			AddAlpha1 = 0;
			
			Phase = 1;
		}
		else
		{
			ncolor.a = 0;
			NowAlpha = ncolor.a;
			AddAlpha1 = targetAlpha / fadeInTime;
			Phase = 0;
		}

		ImgPanel.color = ncolor;
		// The fade-out rate is negative. Example: a target of 1 with a fade-out of 0.5 s gives -2
		// per second, which reaches 0 after half a second.
		AddAlpha2 = (targetAlpha * -1.0f) / fadeOutTime;
		
		DontDestroyOnLoad(this.gameObject);
		// Restarts the time base so the first Update measures from this call.
		RealTimeTmp = Time.realtimeSinceStartup;
	}
	
	public void SetUpStep( float targetAlpha, float fadeInTime, float fadeOutTime, Color color )
	{
        mFadeColor = color;
        Color ncolor = color;

		TargetAlpha = targetAlpha;
		Type = 1;
		if( fadeInTime <= 0.0f )
		{
			// In step mode, FadeSts is OUT while alpha is rising and STOP once it holds at the
			// target.
			FadeSts = FADE_STS.STOP;
			ncolor.a = targetAlpha;
			NowAlpha = ncolor.a;
			AddAlpha1 = 0;
			
			Phase = 1;
		}
		else
		{
			FadeSts = FADE_STS.OUT;
			ncolor.a = 0;
			NowAlpha = ncolor.a;
			AddAlpha1 = targetAlpha / fadeInTime;
			Phase = 0;
		}
		
        ImgPanel.color = ncolor;
		AddAlpha2 = (targetAlpha * -1.0f) / fadeOutTime;
		
		DontDestroyOnLoad(this.gameObject);
		RealTimeTmp = Time.realtimeSinceStartup;
	}
	
	public bool IsFadeOutNow()
	{
		return ( FadeSts == FADE_STS.OUT );
	}
	
	
	public float GetAlpha()
	{
		return NowAlpha;
	}
	
	
	
	public void SetFadeStep( )
	{
		// Starts the fade-out from any phase, and works in timed mode as well.
		Phase = 2;
	}
	
	private void Update() 
	{
        Color color = mFadeColor;
		// Unscaled time since the previous frame.
		float incTime = Time.realtimeSinceStartup - RealTimeTmp;
		RealTimeTmp = Time.realtimeSinceStartup;
		
		switch( Type )
		{
			case 0:
				switch( Phase )
				{
					case 0:
						NowAlpha += AddAlpha1 * incTime;
						if( NowAlpha >= TargetAlpha )
						{
							// Clamped so an overshoot on a long frame never goes past the target.
							NowAlpha = TargetAlpha;
							Phase = 1;
						}
						
						color.a = NowAlpha;
                        ImgPanel.color = color;
						break;
					case 1:
						KeepTime -= incTime;
						// The hold ends only once KeepTime goes below zero.
						if( KeepTime < 0 )
						{
							Phase = 2;
						}
						break;
					case 2:
						NowAlpha += AddAlpha2 * incTime;
						if(NowAlpha < 0)
						{
							NowAlpha = 0;
                            // Destroys the object and returns at once, so no color is written
                            // after that.
                            Destroy(this.gameObject);
							return;
						}
						
						color.a = NowAlpha;
						ImgPanel.color = color;
						break;
				}
				break;
			case 1:
				switch( Phase )
				{
					case 0:
						NowAlpha += AddAlpha1 * incTime;
						if( NowAlpha >= TargetAlpha )
						{
							NowAlpha = TargetAlpha;
							FadeSts = FADE_STS.STOP;
							Phase = 1;
						}
						
						color.a = NowAlpha;
                        ImgPanel.color = color;
						break;
					case 1:
						// Step mode holds here until SetFadeStep is called.
						break;
					case 2:
						NowAlpha += AddAlpha2 * incTime;
						if(NowAlpha < 0)
						{
							NowAlpha = 0;
                            Destroy(this.gameObject);
						}
						else
						{
							color.a = NowAlpha;
							ImgPanel.color = color;
						}
						break;
				}
				break;
		}
	}

}
