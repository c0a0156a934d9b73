/*
 * Wraps an assigned AudioSource for callers. Volume writes go to both the source and a cached
 * copy. PlayDelayed records the real time of the request. While tracing is on, Update moves this
 * object onto the target transform each frame, or stops the source once the target is null or its
 * GameObject is inactive.
 */
using UnityEngine;

/// <summary>
/// オーディオソースのラッパー。
/// 追従が有効な間はターゲットの位置に追従し、ターゲットが無効なら停止する。
/// </summary>
public class OSPSourceWrapper : MonoBehaviour {
	
	[SerializeField] private Transform	_targetTransform;

	private	float	_volume	= 0.0f;
	private	float	_time		= 0.0f;

	[SerializeField] private AudioSource _audioSource;

	private bool	_isTrace;
	
	public Transform TargetTransform
	{
	    get
	    {
	        return _targetTransform;
	    }
	    set
	    {
	        _targetTransform = value;
	    }
	}
	
	 public float volume {
		get{
			return _volume;
		}
		set {
			// The getter returns this cached copy, so a change made directly on audioSource.volume
			// is not reflected in volume.
			_audioSource.volume = value;
			_volume = value;
		}
	}

	public float time {
		get{
			return _time;
		}
	}
	
    void Update()
    {
        if (_isTrace)
        {
	        if (_targetTransform == null || !_targetTransform.gameObject.activeSelf)
	        {
		        _audioSource.Stop();
	        }
	        else
	        {
		        transform.position = _targetTransform.position;    
	        }
        }
    }

	public bool isPlaying{
		get {
			return _audioSource.isPlaying;
		}
	}
	
	public bool isTrace
	{
	    get
	    {
	        return _isTrace;
	    }
	    set
	    {
	        _isTrace = value;
	    }
	}
	
	public AudioClip clip {
		get {
			return _audioSource.clip;	
		}
	}

	public AudioSource audioSource{
		get {
			return _audioSource;
		}
	}

	public void Stop() {
		_audioSource.loop = false;
		_audioSource.Stop();
	}

	public void Play() {
	}

	public void PlayDelayed(float delay ){
		// Taken from realtimeSinceStartup at the call, before the delay elapses, so time is the
		// moment play was requested and does not depend on Time.timeScale.
		_time = Time.realtimeSinceStartup;
		_audioSource.PlayDelayed (delay );
	}
}
