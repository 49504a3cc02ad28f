/*
 * Holds a user's saved progress as a JSON-serializable record whose fields map to fixed keys
 * through JsonFx name attributes. Before saving, OnPreSave stamps the save time, copies each
 * resource amount into a parallel list of strings and replaces null lists with empty ones. After
 * loading, OnPostLoad repeats the null replacement and parses those strings back into the resource
 * amounts by index. The string list carries amounts through the saved form and is read back only
 * in OnPostLoad.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserField
{
    [Pathfinding.Serialization.JsonFx.JsonNameAttribute("saveDate")]
    public DateTime saveDate = DateTime.Now;

    [Pathfinding.Serialization.JsonFx.JsonName("userResourceList")]
    public List<User.UserResource> userResourceList;

    [Pathfinding.Serialization.JsonFx.JsonName("userResourceAmountList")]
    public List<string> userResourceAmountList;

    [Pathfinding.Serialization.JsonFx.JsonName("userResourceGeneratorList")]
    public List<User.UserResourceGenerator> userResourceGeneratorList;

    /// <summary>
    /// The JSON key differs from the field name; renaming the key would stop existing saved data
    /// from mapping onto this field.
    /// </summary>
    [Pathfinding.Serialization.JsonFx.JsonName("userCustomeIdList")]
    public List<User.UserCostumeItem> userCostumeItemList;

    [Pathfinding.Serialization.JsonFx.JsonName("userCustomeIdExtraList")]
    public List<User.UserCostumeItem> userCostumeItemExtraList;

    [Pathfinding.Serialization.JsonFx.JsonName("userSkillList")]
    public List<User.UserTapSkill> userSkillList;

    [Pathfinding.Serialization.JsonFx.JsonName("userSkillActiveHistroyList")]
    public List<User.UserTapSkillActiveHistory> userSkillActiveHistroyList;

    [Pathfinding.Serialization.JsonFx.JsonName("userAdRechargeSkillHistory")]
    public User.UserAdRechargeSkillHistory userAdRechargeSkillHistory;

    [Pathfinding.Serialization.JsonFx.JsonName("userResourceGeneratorUpgradeTriggerHistoryList")]
    public List<int> userResourceGeneratorUpgradeTriggerHistoryList;

    [Pathfinding.Serialization.JsonFx.JsonName("userShopItemBuyHistoryList")]
    public List<User.UserShopItemBuyHistory> userShopItemBuyHistoryList;

    [Pathfinding.Serialization.JsonFx.JsonName("userAchievementList")]
    public List<User.UserAchievement> userAchievementList;

    [Pathfinding.Serialization.JsonFx.JsonName("userDailyEvent")]
    public User.UserDailyEvent userDailyEvent;

    [Pathfinding.Serialization.JsonFx.JsonName("currentUserCostumeId")]
    public int currentUserCostumeId;

    [Pathfinding.Serialization.JsonFx.JsonName("tapCount")]
    public int tapCount;

    [Pathfinding.Serialization.JsonFx.JsonName("tutorialQuestId")]
    public int currentTutorialQuestId;

    public void OnPreSave(DateTime now)
    {
        saveDate = now;

        // ConvertAll keeps element order, so string i belongs to resource i, the pairing
        // OnPostLoad relies on; three resources give three strings.
        userResourceAmountList = userResourceList.ConvertAll(r => r.Amount.ToString());

        SetDefaultList(ref userResourceList);
        SetDefaultList(ref userResourceAmountList);

        SetDefaultList(ref userResourceGeneratorList);
        SetDefaultList(ref userCostumeItemList);
        SetDefaultList(ref userCostumeItemExtraList);
        SetDefaultList(ref userSkillList);
        SetDefaultList(ref userSkillActiveHistroyList);
        SetDefaultList(ref userResourceGeneratorUpgradeTriggerHistoryList);
        SetDefaultList(ref userShopItemBuyHistoryList);
        SetDefaultList(ref userAchievementList);
    }

    public bool OnPostLoad()
    {
        SetDefaultList(ref userResourceList);
        SetDefaultList(ref userResourceAmountList);

        SetDefaultList(ref userResourceGeneratorList);
        SetDefaultList(ref userCostumeItemList);
        SetDefaultList(ref userCostumeItemExtraList);
        SetDefaultList(ref userSkillList);
        SetDefaultList(ref userSkillActiveHistroyList);
        SetDefaultList(ref userResourceGeneratorUpgradeTriggerHistoryList);
        SetDefaultList(ref userShopItemBuyHistoryList);
        SetDefaultList(ref userAchievementList);

        // The loop covers only indices present in both lists: with 5 strings and 3 resources,
        // indices 0 to 2 are parsed and the extra strings are ignored, while resources beyond the
        // string list keep their loaded Amount.
        int amountListCount = userResourceAmountList.Count;
        int resourceListCount = userResourceList.Count;
        for (int i = 0; i < amountListCount; ++i)
        {
            if (i >= resourceListCount) break;

            // TryParse writes straight into the resource's Amount, setting it to zero when parsing
            // fails; on the first failure the method returns false, leaving earlier entries
            // already updated.
            if (System.Numerics.BigInteger.TryParse(userResourceAmountList[i], out userResourceList[i].Amount) == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Takes the field by ref so a null list is replaced with a new empty one; any non-null list,
    /// including an empty one, is left as it is.
    /// </summary>
    public void SetDefaultList<T>(ref List<T> list)
    {
        if (list == null)
        {
            list = new List<T>();
        }
    }
}
