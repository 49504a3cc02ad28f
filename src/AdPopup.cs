/*
 * Shows a timed placeholder ad: on open it runs a three-second countdown, one text step per
 * second, and then reveals finishRoot; closing calls onClose.
 */
using System;
using System.Collections;
using UnityEngine;

[PrefabPath("Prefabs/Logic/AdPopup")]
public class AdPopup : Popup
{
	[SerializeField]
	private UILabel text;

	[SerializeField]
	private GameObject finishRoot;

	private Action onClose;

	public static AdPopup Create(Action onClose)
	{
		AdPopup adPopup = Popup.CreatePopup<AdPopup>();
		adPopup.Initialize(onClose);
		return adPopup;
	}

	private void Initialize(Action onClose)
	{
		this.onClose = onClose;
		// The back button cannot close this popup, including during the countdown.
		CloseableByBackButton = false;
		finishRoot.SetActive(false);
	}

	protected override void OnOpen()
	{
		CoroutineTaskManager.AddTask(Ad());
	}

	protected override void OnClose()
	{
		// onClose is called without a null check, so Create needs a non-null action.
		onClose();
	}

	private IEnumerator Ad()
	{
		finishRoot.SetActive(false);
		text.text = "광고 3";
		yield return new WaitForSeconds(1f);
		text.text = "광고 2";
		yield return new WaitForSeconds(1f);
		text.text = "광고 1";
		yield return new WaitForSeconds(1f);
		text.text = "광고 완료";
		finishRoot.SetActive(true);
	}
}
