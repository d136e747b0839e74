/*
 * Plays background music, one-shot music and sound effects through static methods. On first use it
 * finds the scene objects named AudioBGM, AudioBGMIntro and AudioSE and caches their AudioSource
 * components. Awake copies the inspector clips into static fields so the static methods can reach
 * them. Update advances a timer that PlayOneSE uses to space out repeated sounds. PlayBgm starts
 * an intro clip and then schedules the loop clip to begin when the intro ends.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;
using Settings = CsvConstants.Settings;

public class AudioManager : MonoBehaviour
{
	[SerializeField] private AudioClip decideSE;
	[SerializeField] private AudioClip decideSELarge;
	[SerializeField] private AudioClip cancelSE;

	/// <summary>
	/// Filled by Awake. They stay null until some instance of this component has woken.
	/// </summary>
	private static AudioClip DecideSE;
	private static AudioClip DecideSELarge;
	private static AudioClip CancelSE;

	private static AudioSource audioSourceLoop;
	private static AudioSource audioSourceIntro;
	private static AudioSource audioSourceSE;
	private static AudioReverbFilter audioReverbFilter;

	/// <summary>
	/// The lookup runs on first access and again whenever the cached source compares equal to null,
	/// as a destroyed Unity object does. The scene must contain an object named AudioBGM with an
	/// AudioSource.
	/// </summary>
	private static AudioSource AudioSourceLoop
	{
		get
		{
			if( audioSourceLoop == null )
			{
				audioSourceLoop = GameObject.Find( "AudioBGM" ).GetComponent<AudioSource>();
			}
			return audioSourceLoop;
		}
	}
	private static AudioSource AudioSourceIntro
	{
		get
		{
			if( audioSourceIntro == null )
			{
				audioSourceIntro = GameObject.Find( "AudioBGMIntro" ).GetComponent<AudioSource>();
			}
			return audioSourceIntro;
		}
	}
	private static AudioSource AudioSourceSE
	{
		get
		{
			if( audioSourceSE == null )
			{
				audioSourceSE = GameObject.Find( "AudioSE" ).GetComponent<AudioSource>();
			}
			return audioSourceSE;
		}
	}
	private static AudioReverbFilter AudioReverbFilter
	{
		get
		{
			if( audioReverbFilter == null )
			{
				// The reverb filter must sit on the same GameObject as the sound-effect source.
				audioReverbFilter = AudioSourceSE.gameObject.GetComponent<AudioReverbFilter>();
			}
			return audioReverbFilter;
		}
	}
	public static bool EnableReverb
	{
		get { return AudioReverbFilter.enabled; }
		set { AudioReverbFilter.enabled = value; }
	}

	void Awake()
	{
		DecideSE = decideSE;
		DecideSELarge = decideSELarge;
		CancelSE = cancelSE;
	}

	public static float VolumeBGM
	{
		get { return AudioSourceLoop.volume; }
	}
	public static float VolumeSE
	{
		get { return AudioSourceSE.volume; }
	}

	/// <summary>
	/// BGM再生処理。Loop/Introを指定（引数intro省略時はLoopのみ）
	/// </summary>
	public static void PlayBgm( AudioClip loop, AudioClip intro = null )
	{
		AudioSourceIntro.Stop();
		AudioSourceLoop.Stop();

		// Both clips are assigned before the null check, so calling without an intro also clears
		// the intro source's clip.
		AudioSourceIntro.clip = intro;
		AudioSourceLoop.clip = loop;

		// introがnull：loopのみ
		if( intro == null ) { AudioSourceLoop.Play(); }
		// introがnullでない：introスタート後にloop再生
		else
		{
			AudioSourceIntro.PlayScheduled( AudioSettings.dspTime );

			// Both starts use the DSP clock, so the loop begins exactly as the intro ends. For
			// example, an intro of 88200 samples at 44100 Hz puts the loop start 2 seconds after
			// the intro starts.
			AudioSourceLoop.PlayScheduled( AudioSettings.dspTime +
				( (float)AudioSourceIntro.clip.samples / (float)AudioSourceIntro.clip.frequency ) );
		}
	}
	/// <summary>
	/// ME再生処理
	/// </summary>
	public static void PlayME( AudioClip me )
	{
		AudioSourceIntro.Stop();
		AudioSourceLoop.Stop();

		// The intro source is reused for the ME and the loop is stopped, so the BGM has to be
		// started again with PlayBgm afterward.
		AudioSourceIntro.clip = me;
		AudioSourceIntro.Play();
	}
	/// <summary>
	/// BGM一時停止処理
	/// </summary>
	public static void PauseBbm()
	{
		// Muting leaves both sources running, so playback and any scheduled loop start keep their
		// timing while nothing is heard.
		AudioSourceIntro.mute = true;
		AudioSourceLoop.mute = true;
	}
	/// <summary>
	/// BGM再開処理
	/// </summary>
	public static void ResumeBgm()
	{
		AudioSourceIntro.mute = false;
		AudioSourceLoop.mute = false;
	}
	/// <summary>
	/// BGMストップ、消去処理
	/// </summary>
	public static void DestroyBgm()
	{
		AudioSourceIntro.Stop();
		AudioSourceLoop.Stop();
		AudioSourceIntro.clip = null;
		AudioSourceLoop.clip = null;
	}

	/// <summary>
	/// SEストップ、消去処理
	/// </summary>
	public static void DestroySE()
	{
		AudioSourceSE.Stop();
		AudioSourceSE.clip = null;
	}

	/// <summary>
	/// 効果音再生処理
	/// </summary>
	public static void PlaySE( AudioClip se )
	{
		if( IsEnablePlaySE )
		{
			// Resetting the timer makes PlayOneSE wait another 0.05 seconds after any sound
			// started here.
			time = 0;
			AudioSourceSE.clip = se;
			AudioSourceSE.PlayOneShot( se );
		}
	}

	/// <summary>
	/// 消音してジングル再生する
	/// </summary>
	public static IEnumerator PlayOnlySE( AudioClip se, RPGSceneManager manager )
	{
		// クリップの長さが1秒未満だったら、消音処理はしない。
		if( se.length < 1f )
		{
			PlaySE( se );
		}
		// それ以上の場合、有音だとゲーム進行に支障があるので入力停止。
		else
		{
			// For clips of 1 second or longer, input is held for 1.5 seconds more than the clip.
			// For example, a 3-second clip blocks input for 0.5 + 3 + 1 = 4.5 seconds.
			PauseBbm();
			PlayerInputManager.IsInputEnable = false;
			yield return new WaitForSeconds( 0.5f );//気持ちおいて再生
			PlaySE( se );
			yield return new WaitForSeconds( se.length + 1f );//再生時間プラス1秒
			PlayerInputManager.IsInputEnable = true;
			ResumeBgm();
		}

	}

	/// <summary>
	/// Seconds since the last sound effect was started. Update increases it and each play resets
	/// it.
	/// </summary>
	private static float time;

	/// <summary>
	/// 0.05秒に1回再生
	/// </summary>
	public static void PlayOneSE( AudioClip se )
	{
		// Another effect that is still playing blocks this call. The exception is the decide
		// sound, which a new call may cut off.
		if( AudioSourceSE.isPlaying && AudioSourceSE.clip != DecideSE ) { return; }
		if( time < 0.05f )
		{
			return;
		}
		if( IsEnablePlaySE )
		{
			AudioSourceSE.Stop();
			time = 0;
			// The clip is recorded so that the check above can tell which sound was started last.
			AudioSourceSE.clip = se;
			AudioSourceSE.PlayOneShot( se );
		}
	}
	/// <summary>
	/// 決定効果音（0.05秒間隔）
	/// </summary>
	public static void PlayDecideSE()
	{
		PlayOneSE( DecideSE );
	}
	/// <summary>
	/// 決定効果音（間隔制限なし）
	/// </summary>
	public static void PlayDecideSEForce()
	{
		PlaySE( DecideSE );
	}
	/// <summary>
	/// 決定効果音（大）
	/// </summary>
	public static void PlayDecideLargeSE()
	{
		PlaySE( DecideSELarge );
	}
	/// <summary>
	/// キャンセル効果音
	/// </summary>
	public static void PlayCancelSE()
	{
		PlaySE( CancelSE );
	}

	private static bool isPauseIntro;

	/// <summary>
	/// When this is false, PlaySE and PlayOneSE do nothing.
	/// </summary>
	public static bool IsEnablePlaySE = true;

	// Use this for initialization
	void Start()
	{
		time = 0;
	}

	// Update is called once per frame
	void Update()
	{
		time += Time.deltaTime;
	}
}
