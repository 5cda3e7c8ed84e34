using UnityEngine;
using System.Collections;

/// <summary>
/// サウンドマネージャー
/// </summary>
public class SoundManager : SingletonMonoBehaviour<SoundManager> {
		
	public AudioSource audioBGM;
	
	public AudioSource audioSE;
	
	[Header("BGM")]
	public AudioClip BGM_title;
	public AudioClip BGM_main;
	public AudioClip BGM_god;
	public AudioClip BGM_zukan;
	public AudioClip BGM_orgel;
	public AudioClip BGM_ending;
	
	[Header("SE")]
	public AudioClip SE_camera;
	public AudioClip SE_coin;
	public AudioClip SE_delete1;
	public AudioClip SE_delete2;
	public AudioClip SE_delete3;
	public AudioClip SE_duck0;
	public AudioClip SE_duck1;
	public AudioClip SE_duck2;
	public AudioClip SE_duck3;
	public AudioClip SE_duck4;
	public AudioClip SE_get;
	public AudioClip SE_god;
	public AudioClip SE_hit_wall;
	public AudioClip SE_horror;
	public AudioClip SE_level_up;
	public AudioClip SE_levelup;
	public AudioClip SE_light;
	public AudioClip SE_chips;
	public AudioClip SE_sendMessage;
	public AudioClip SE_spray;
	public AudioClip SE_spring1;
	public AudioClip SE_spring2;
	public AudioClip SE_spring3;
	public AudioClip SE_spring4;
	public AudioClip SE_spring5;
	public AudioClip SE_switch;
	public AudioClip SE_twinkle;
		
	void Start () {
		//音量のみ設定
		audioBGM.volume = PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 0.1f;
		audioSE.volume = PlayerPrefs.GetFloat("SETTING_SE_VOLUME") * 0.1f;
	}	
	
	/// <summary>
	/// BGM再生
	/// </summary>
	/// <param name="clip">再生するBGM名</param>
	public void PlayBGM(AudioClip clip){
		
		if(PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") > 0){
			
			audioBGM.clip = clip;
			audioBGM.Play();
		}
	}
	
	/// <summary>
	/// BGM停止
	/// </summary>
	public void StopBGM(){
		
		if(audioBGM.isPlaying){
			audioBGM.Stop();
		}
	}	
	
	/// <summary>
	/// BGM一時停止
	/// </summary>
	public void PauseBGM(){
		
		// Acts as a toggle; when playing is blocked by a zero volume setting, nothing resumes.
		if(audioBGM.isPlaying){
			audioBGM.Pause();		
		} else {
			if(PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") > 0){
				audioBGM.Play();
			}
		}
	}
	
	/// <summary>
	/// BGM変更したときのフェードアウト処理
	/// </summary>
	/// <returns>The out change BGM.</returns>
	/// <param name="nextClip">変更先のBGMを指定</param>
	public IEnumerator FadeOutChangeBGM(AudioClip nextClip){
		
		// Drops 0.3 volume a second, so full volume fades in about 3.3 seconds; if the volume is
		// already 0 the loop never runs and the next clip never starts.
		while (audioBGM.volume > 0){
			//音量を変化
			audioBGM.volume -= Time.deltaTime * 0.3f;
			
			if(audioBGM.volume <= 0){
				//止めて次のBGMをかける
				audioBGM.Stop();


				//音量を戻す
				audioBGM.volume = PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 0.1f;
				
				if(PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") > 0){
					PlayBGM(nextClip);
				}
				
				yield break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// BGMのフェードアウト(無音・時間指定)
	/// </summary>
	/// <returns>The out BGM.</returns>
	/// <param name="_time">Time.</param>
	public IEnumerator FadeOutBGM(float _time){
		
		//フレームを跨いで時間を経過させる方法
		float time = 0;
		// A negative _time skips the loop; a zero _time runs it once, with 0/0 as the fraction.
		while (time <= _time){
			audioBGM.volume = Mathf.Lerp(PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 0.1f,0,time / _time);
			time += Time.deltaTime;
			
			yield return null;
		}
		
		audioBGM.Stop();
		//音量を戻しておく
		audioBGM.volume = PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 0.1f;
	}
	
	/// <summary>
	///BGMのフェードイン処理
	/// </summary>
	/// <returns>The in BG.</returns>
	/// <param name="nextClip">変更先のBGM</param>
	/// <param name="_time">フェードイン時間</param>
	public IEnumerator FadeInBGM(AudioClip nextClip, float _time){
		
		//音量を0にしておいて、開始
		audioBGM.volume = 0;
		audioBGM.clip = nextClip;
		// The clip is set even when muted, so a later PauseBGM can play it.
		if(PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") > 0){
			audioBGM.Play();
		}
		
		
		//フレームを跨いで時間を経過させる方法
		float time = 0;
		while (time <= _time){
			audioBGM.volume = Mathf.Lerp(0,PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 0.1f,time / _time);
			time += Time.deltaTime;
			
			yield return null;
		}
		
		//音量を戻しておく
		audioBGM.volume = PlayerPrefs.GetFloat("SETTING_BGM_VOLUME") * 0.1f;
	}

	/// <summary>
	/// SEを原点から再生
	/// </summary>
	public void PlaySE(AudioClip _clip){
		//音量が0以上の時だけ音を鳴らす
		if(PlayerPrefs.GetFloat("SETTING_SE_VOLUME") > 0){
			// Plays on a temporary source at this object's position and does not use audioSE or
			// its volume.
			AudioSource.PlayClipAtPoint(_clip,transform.position,PlayerPrefs.GetFloat("SETTING_SE_VOLUME") * 0.1f);
		}
	}
	
	/// <summary>
	/// SEを再生・停止(何かスペースを開ける時にぷちぷち音がなるのを無くしたい)
	/// </summary>
	public void PlayStopSE(AudioClip _clip,bool _play){
		
		// With the SE volume at 0 a play is ignored; a stop always runs.
		if(!_play || PlayerPrefs.GetFloat("SETTING_SE_VOLUME") > 0){
			if(_play){
				audioSE.clip = _clip;
				audioSE.Play();
			} else{
				audioSE.Stop();
				audioSE.clip = null;	
			}
		}
	}
}
