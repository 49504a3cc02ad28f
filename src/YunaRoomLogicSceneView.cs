/*
 * Writes the heart total and the last tick's income onto two labels using ToUIString formatting.
 */
using DefineStruct;
using UnityEngine;
using BigInteger = System.Numerics.BigInteger;

[System.Serializable]
public class YunaRoomLogicSceneView
{
    public UILabel BasicResource;
    public UILabel TickIncomeResource;

    public void ApplyBasicResourceAmount(BigInteger value)
    {
        this.BasicResource.text = value.ToUIString();
    }

    public void ApplyTickIncomeResourceAmount(BigInteger value)
    {
        // Hidden first and shown again only for income above zero, so a tick of zero leaves it
        // hidden.
        this.TickIncomeResource.gameObject.SetActive(false);

        if (value > 0)
        {
            this.TickIncomeResource.text = "+" + value.ToUIString();
            this.TickIncomeResource.gameObject.SetActive(true);
        }
        
    }
}
