/*
 * Fades a full-screen CanvasGroup over 0.8 seconds. At start it fades away, except in Tutorial,
 * where it is simply hidden. SystemManager runs it in the closing direction before loading another
 * scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class TransitionManager : SingletonMonoBehaviour<TransitionManager>
{
	public GameObject transitionGroup; 		// トランジションのグループ
	private float animTime = 0.8f; 			// トランジションの再生時間

	/// <summary>
	/// 最初の起動時間
	/// </summary>
	void Start() {

		if( SceneManager.GetActiveScene().name == "Tutorial" ){
			transitionGroup.SetActive( false );
		}else{
			StartCoroutine( AnimTransition( true ) );
		}
	}

	/// <summary>
	/// トランジション
	/// </summary>
	public IEnumerator AnimTransition( bool _open )
	{
		float time = 0;
		CanvasGroup canvasGroup = transitionGroup.GetComponent<CanvasGroup>();

		transitionGroup.SetActive( true );

		while(time <= animTime){
			// With _open true alpha goes from 1 to 0; otherwise it goes from 0 to 1 and the group
			// stays active, covering the screen.
			canvasGroup.alpha = Mathf.Lerp( _open?1:0, _open?0:1, time/animTime );
			time += Time.deltaTime;
			yield return null;
		}

		if( _open ){
			// 開いた状態は非表示
			transitionGroup.SetActive( false );
		}
	}
}
