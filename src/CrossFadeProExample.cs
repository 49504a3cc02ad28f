using System.Collections;
using UnityEngine;

/// <summary> サンプル </summary>
public class CrossFadeProExample : MonoBehaviour
{
	/// <summary> カメラ1 </summary>
	public Camera camera1;
	/// <summary> カメラ2 </summary>
	public Camera camera2;

	/// <summary> フェード時間 </summary>
	public float fadeTime = 2f;

	/// <summary> 処理中かどうか </summary>
	private bool inProgress;
	/// <summary> カメラ2の状態かどうか </summary>
	private bool swap;

	void Start ()
	{
	}

	void Update ()
	{
		//Spaceキーが押された場合
		if ( Input.GetKeyDown ( "space" ) ) {
			StartCoroutine ( DoFade () );
		}
	}

	/// <summary> フェード </summary>
	private IEnumerator DoFade ()
	{
		//処理中の場合中止
		if ( inProgress ) {
			// Presses while a fade runs are dropped, not queued.
			yield break;
		}

		// Each accepted press flips swap, so the two cameras trade argument order every time.
		inProgress = true;

		//状態を交代させる
		swap = !swap;

		//フェード処理
		yield return StartCoroutine ( ScreenWipe.use.CrossFadePro ( swap ? camera1 : camera2, swap ? camera2 : camera1, fadeTime ) );
		
		inProgress = false;
	}

}
