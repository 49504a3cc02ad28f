/*
 * Grid slot that draws one notification and fades it in and out across its time window.
 */
using System;
using DefineStruct;
using UnityEngine;

[PrefabPath("Prefabs/Logic/StatusNotiSlot")]
public class StatusNotiSlot : SceneUnityDynamicSlot<StatusNotiSlotData, StatusNotiSlot>
{
	[SerializeField]
	private StatusNotiSlotView view;
	[SerializeField]
	private AnimatedAlpha animatedAlpha;

	/// <summary>
	/// Runs Update at once so that the first frame already has the right alpha.
	/// </summary>
	protected override void OnSetData(StatusNotiSlotData data)
	{
		view.ApplyData(data);
		Update();
	}

	void Update()
	{
		if(null == this.data)
		{
			return;
		}

		// Condition entries stay fully opaque until their condition is met and the frame removes
		// them.
		if(this.data.MessageType == StatusNotiSlotMessageType.GAMECONDITION)
		{
			animatedAlpha.alpha = 1.0f;
			return;
		}

		var now = data.GetNow();
		double alpha = 1.0;
		{
			// Fades in over the first 0.2 seconds: 0.1 seconds after Start gives alpha 0.5.
			var sActive = now - data.Start;
			if(sActive.TotalSeconds < 0.2)
			{
				alpha = sActive.TotalSeconds / 0.2;
			}
			else
			{
				var sGone = data.Finish - now;
				// Fades out over the last 0.5 seconds before Finish: with 0.25 seconds left, alpha
				// is 0.5. At zero or below, the entry reports itself expired.
				if(0.5 > sGone.TotalSeconds)
				{
					alpha = 1.0 - (0.5 - sGone.TotalSeconds) / 0.5;
					if(alpha <= 0)
					{
						data.OnExpired();
					}
				}
				else
				{
					alpha = 1.0;
				}
			}
		}

		animatedAlpha.alpha = Mathf.Clamp01((float)(alpha));
	}

	public void OnTick(DateTime now)
	{
		if(data.MessageType == StatusNotiSlotMessageType.TIME)
		{
			view.ApplyNow(data, now);
		}
	}

	public void OnProcessApplyGameAssetResult()
	{
		if(data.MessageType == StatusNotiSlotMessageType.GAMECONDITION)
		{
			var condition = data.GameCondition;
			var currentCondition = data.GetCurrentCondition(condition);
			view.ApplyCondition(data, currentCondition);
		}
	}
}
