using System.Numerics;
using UnityEngine;

[PrefabPath("Prefabs/Logic/CostumeSlot")]
public class CostumeSlot : SceneUnityDynamicSlot<CostumeSlotData, CostumeSlot>
{
	[SerializeField] CostumeSlotView view;
	[SerializeField] TS2ButtonDirection upgrade;
	[SerializeField] AudioSource buySound;

	protected override void OnSetData(CostumeSlotData data)
	{
		view.ApplyCostumeSlotData(data);
	}

	public void ApplyState(BigInteger currentResource, int tapGeneratorLevel, int costumeCount, int costumeInvenCapacity)
	{
		// The GameObject is renamed after the shop id, so each slot in the hierarchy can be told
		// apart.
		name = $"CostumeSlot_{data.CostumeItemData.CostumeItemShop.CostumeItemShopId}";

		// 레벨업 UI
		var requirementCondition = data.CostumeItemData.CheckReqirementComplete();
		var invenCapCondition = costumeCount < costumeInvenCapacity;
		
		// 잠금 상태 표시
		view.ApplyUpgradeState(invenCapCondition, requirementCondition);
		
		// 인벤토리 제한과 레벨 제한 둘 다 만족해야 버튼 활성화
		var costumeUpgradeExist = invenCapCondition && requirementCondition;
		// Hidden unless the inventory has room and the requirement is met. While hidden,
		// SetEnabled is not called and the previous enabled state stays.
		upgrade.gameObject.SetActive(costumeUpgradeExist);

		// 인벤 공간 충분하고 레벨 조건 달성 한 상태에서만 상점 버튼 노출
		if(costumeUpgradeExist)
		{
			// 비용 비교해서 버튼 활성화
			upgrade.SetEnabled(data.CostCashed <= currentResource);
		}
	}
	
	public void OnClickBuy()
	{
		// Acts only with a handler set and the button enabled. The sound plays after the handler
		// returns.
		if(null != data.OnClickBuy && upgrade.enabledFlag)
		{
			data.OnClickBuy(this, data);
			
			buySound.Play();
		}
	}
}
