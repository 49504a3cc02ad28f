/*
 * Tap demo scene. Each press, and every 0.1 s while any press is held, adds one coin, updates the
 * label and plays the tap effects. pressRefCount tracks held presses, and lastPressBeginTime holds
 * the earliest time the next repeat may fire.
 */
using System;
using UnityEngine;

public class YunaRoomScene : MonoBehaviour
{
	[SerializeField]
	private TapParticleProcessor tapParticle;

	[SerializeField]
	private YunaSoundHodler yuna;

	[SerializeField]
	private UILabel amountCoin;

	[SerializeField]
	private AnimationPoolSpray countingPool;

	[SerializeField]
	private Transform countingPos;

	[SerializeField]
	private AnimationPoolSpray heartEffect;

	[SerializeField]
	private Transform heartEffectPos;

	[SerializeField]
	private AnimationPoolSpray touchEffectSpray;

	private int pressRefCount;

	private int coin;

	private DateTime lastPressBeginTime = DateTime.UtcNow;

	private void Start()
	{
		// Tables are loaded before the user manager initializes.
		TableManager.Inst.Load();
		UserManager.Inst.Init();
		amountCoin.text = "0";
	}

	private void Update()
	{
		if (pressRefCount > 0)
		{
			DateTime utcNow = DateTime.UtcNow;
			if (lastPressBeginTime < utcNow)
			{
				Income(utcNow);
				touchEffectSpray.Spray(UICamera.lastHit.point);
				// The next repeat fires no earlier than 0.1 s later, so a held press yields about
				// ten coins per second.
				lastPressBeginTime = utcNow.AddSeconds(0.1);
			}
		}
	}

	public void Income(DateTime now)
	{
		coin++;
		amountCoin.text = coin.ToString("N0");
		tapParticle.OnTab();
		yuna.TabDemo();
		countingPool.Spray(countingPos.position, delegate
		{
		});
		heartEffect.Spray(heartEffectPos.position);
	}

	public void OnPressStartBattleTab()
	{
		DateTime utcNow = DateTime.UtcNow;
		Income(utcNow);
		touchEffectSpray.Spray(UICamera.lastHit.point);
		lastPressBeginTime = utcNow.AddSeconds(0.1);
		// Counting presses keeps repeats going until every overlapping press is released.
		pressRefCount++;
	}

	public void OnPressFinishBattleTab()
	{
		if (pressRefCount > 0)
		{
			// Each release ends one held press; the check keeps the count from going below zero.
			pressRefCount--;
		}
	}
}
