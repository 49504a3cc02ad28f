/*
 * Debug menu popup. It can save, reload the first scene, wipe saved data, toggle a static
 * AutoTorch flag, grant resources, and open a simulation popup on the saved state.
 */
using System;
using Compound;
using Table;
using UnityEngine;
using UnityEngine.SceneManagement;

[PrefabPath("Prefabs/Logic/DebugPopup")]
public class DebugPopup : Popup
{
	public static bool AutoTorch;

	public static DateTime LastTick;

	public static DateTime NextTick;

	private PopupTrack scenePopupTrack;

	public static DebugPopup Create(PopupTrack popupTrack)
	{
		DebugPopup debugPopup = Popup.CreatePopup<DebugPopup>();
		debugPopup.Initialize(popupTrack);
		return debugPopup;
	}

	private void Initialize(PopupTrack popupTrack)
	{
		scenePopupTrack = popupTrack;
	}

	protected override void OnClose()
	{
	}

	protected override void OnOpen()
	{
	}

	public void OnClickSave()
	{
		UserManager.Inst.Save();
		Close();
	}

	public void OnClickLoad()
	{
		// Reloads scene 0 without saving, so any unsaved progress is dropped.
		SceneManager.LoadScene(0);
	}

	public void OnClickNew()
	{
		// Saved binary data is cleared before the reload.
		UserBinary.Clear();
		SceneManager.LoadScene(0);
	}

	public void OnClickAutoTorch()
	{
		AutoTorch = !AutoTorch;
		Close();
	}

	public void OnClickHeart1000()
	{
		System.Numerics.BigInteger amount = UserManager.Inst.GetHeartResource().Amount;
		// Adds 1000 times the amount from GetHeartResource, so an amount of 5 gains 5000 more.
		UserManager.Inst.ApplyGameAsset(new DefineStruct.GameAsset
		{
			AssetType = DefineStruct.AssetType.ADD_RESOURCE,
			Key = 1,
			Value = System.Numerics.BigInteger.Multiply(amount, 1000L)
		});
	}

	public void OnClickGem100()
	{
		System.Numerics.BigInteger amount = UserManager.Inst.GetGemResource().Amount;
		UserManager.Inst.ApplyGameAsset(new DefineStruct.GameAsset
		{
			AssetType = DefineStruct.AssetType.ADD_RESOURCE,
			Key = 2,
			Value = 100
		});
	}

	public void OnClickSimulator()
	{
		// Saving first makes UserBinary.Load read the current state.
		UserManager.Inst.Save();
		UserField userField = UserBinary.Load();
		scenePopupTrack.Show(SimulationPopup.Create(userField, UserManager.Now));
		Close();
	}
}
