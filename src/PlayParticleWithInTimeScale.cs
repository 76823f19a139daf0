/*
 * Keeps a GameObject's child particles and animators moving while Time.timeScale is below 1. Awake
 * switches every child Animator to unscaled time and caches the child ParticleSystems. Update then
 * advances those systems by hand by RealTime.deltaTime, as type allows. Once timeScale is back at
 * exactly 1, any system that has stopped is played again.
 */
using UnityEngine;

/// <summary>
/// Chooses when slowed time is bypassed: All for any scale below 1, Slow only for scales above 0
/// and below 1, Zero only for a full pause.
/// </summary>
public enum IgnoreTimeScaleType
{
    All = 0, // 所有
    Slow = 1, //慢动作
    Zero = 2, // 0动作
}
 
public class PlayParticleWithInTimeScale : MonoBehaviour
{
    private float _timeAtLastFrame;
    private ParticleSystem[] _particleSystem;
    private float _deltaTime;
	private bool isChange = false;

    public IgnoreTimeScaleType type = IgnoreTimeScaleType.All;

    public void Awake()
    {
        _timeAtLastFrame = Time.realtimeSinceStartup;
        _particleSystem = gameObject.GetComponentsInChildren<ParticleSystem>();

        Animator[] animtors = gameObject.GetComponentsInChildren<Animator>();

        foreach (var item in animtors)
        {
            item.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
    }

    public void Update()
    {
        if (Time.timeScale < 1)
        {
			
			if(type == IgnoreTimeScaleType.All )
			{
				PlayUpdate();
			}
			else if(type == IgnoreTimeScaleType.Slow&& Time.timeScale != 0)
			{
				PlayUpdate();
			}
			else if(type == IgnoreTimeScaleType.Zero && Time.timeScale == 0)
			{
				PlayUpdate();
			}

			// Set whenever the scale is below 1, even if type skipped the update, so a later
			// return to 1 restarts stopped systems.
			isChange = true;
        }
        else if( Time.timeScale == 1 && isChange )
        {
			PaticlePlay();
			isChange = false;
        }
    }

	void PlayUpdate()
	{
		_deltaTime = RealTime.deltaTime;
        foreach (ParticleSystem pe in _particleSystem)
        {
			if(pe != null)
			{
				// With restart false the step is added to the current simulation. With
				// withChildren false only this system moves, since the child systems are already
				// in the cached array.
				pe.Simulate(_deltaTime, false, false);
			}
        }
	}

	void PaticlePlay()
	{
		foreach (ParticleSystem pe in _particleSystem)
		{
			if(pe != null && !pe.isPlaying)
			{
				pe.Play();
			}
		}
	}

    private void OnDestroy()
    {
        if (_particleSystem != null)
        {
            for (int i = 0; i < _particleSystem.Length; i++)
            {
                Destroy(_particleSystem[i]);
            }
        }
    }
}
