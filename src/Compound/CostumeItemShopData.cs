/*
 * Wraps a costume shop table row with delegates the caller assigns, which report the owned costume
 * count, whether a resource generator exists, its name, a cost and a series count.
 * CheckReqirementComplete tests both purchase requirements. CreateDescString builds matching
 * status text, marking each requirement with a green V or a red X. The delegates used by a method
 * must be assigned before that method is called.
 */
using System;
using UnityEngine;
using System.Linq;
using Compound;

namespace Compound
{
//------------------------------------------------------------------------------
public class CostumeItemShopData
//------------------------------------------------------------------------------
{
    public Func<int> GetCostumeCount;
    public Func<int, bool> ExistResourceGenerator;
    public Func<int, string> GetResourceGeneratorName;
    public Func<System.Numerics.BigInteger> GetCost;
    public Func<int, int> GetCostumeSeriesCount;
    public Table.CostumeItemShop CostumeItemShop;

    /// <summary>
    /// 리소스 생성기와 인벤토리 아이템 수를 조사해 해당 의상에 대한 구매 조건 충족 여부를 반환합니다.
    /// </summary>
    public bool CheckReqirementComplete()
    {
        var costumeCount = GetCostumeCount();

        // A required generator id of 0 means no generator is needed, and both conditions must
        // hold; for example, id 0 with 3 required and 5 owned gives true.
        if ((CostumeItemShop.RequireResourceGeneratorId == 0 || ExistResourceGenerator(CostumeItemShop.RequireResourceGeneratorId))
            && costumeCount >= CostumeItemShop.RequireCostumeInventoryCount)
            return true;

        return false;
    }

    /// <summary>
    /// 현황판에 표시될 구매 조건 별 획득 여부 텍스트 생성.
    /// </summary>
    public string CreateDescString()
    {
        var requireString = string.Empty;

        // Only requirements with a positive value produce text, so a row with neither requirement
        // yields an empty string.
        if (CostumeItemShop.RequireResourceGeneratorId > 0)
        {
            var exist = ExistResourceGenerator(CostumeItemShop.RequireResourceGeneratorId);
            requireString = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000076), $"{(exist ? "[00ff00]V[-]" : "[ff0000]X[-]")} {GetResourceGeneratorName(CostumeItemShop.RequireResourceGeneratorId)}");
        }

        if (CostumeItemShop.RequireCostumeInventoryCount > 0)
        {
            // The newline separates the two lines only when the generator line was written first.
            if (CostumeItemShop.RequireResourceGeneratorId > 0)
                requireString += $"\n";

            var costumeCount = GetCostumeCount();

            var exist = (costumeCount >= CostumeItemShop.RequireCostumeInventoryCount);
            // The progress figure is clamped with Math.Min, so 7 owned against 5 required shows
            // (5/5).
            requireString += $"{(exist ? "[00ff00]V[-]" : "[ff0000]X[-]")} {string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000077), CostumeItemShop.RequireCostumeInventoryCount)} ({Math.Min(costumeCount, CostumeItemShop.RequireCostumeInventoryCount)}/{CostumeItemShop.RequireCostumeInventoryCount})";
        }

        return requireString;
    }
}
}
