/*
 * Offers the player idle income, with an ad option that doubles it. The message shows the base
 * income, and every ad button label shows twice that amount. The confirm flag separates the two
 * exits: confirming runs onConfirm, and onClose is skipped on close once the player has confirmed.
 */
using DefineStruct;
using System.Collections.Generic;
using System.Numerics;
using UnityEngine;

[PrefabPath("Prefabs/Logic/IdleIncomeADPopup")]
public class IdleIncomeADPopup : Popup
{
    [SerializeField]
    private UILabel IncomeMessage;

    [SerializeField]
    private List<UILabel> AdButtonText;

    private bool confirm;
    private System.Action onClose;
    private System.Action onConfirm;

    public static IdleIncomeADPopup Create(BigInteger idleIncome, System.Action onComfirm, System.Action onClose)
    {
        var popup = CreatePopup<IdleIncomeADPopup>();
        popup.Initialize(idleIncome, onComfirm, onClose);
        return popup;
    }

    private void Initialize(BigInteger idleIncome, System.Action onConfirm, System.Action onClose)
    {
        confirm = false;
        this.onConfirm = onConfirm;
        this.onClose = onClose;
        IncomeMessage.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000114), idleIncome.ToUIString());
        var adButtonText = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000115), (idleIncome * 2).ToUIString());
        AdButtonText.ForEach(l => l.text = adButtonText);
    }

    protected override void OnClose()
    {
        if (!confirm && onClose != null)
        {
            onClose();
        }
    }

    protected override void OnOpen()
    {

    }

    public void OnClickConfirm()
    {
        // The flag is set before Close, so OnClose sees it and skips onClose.
        confirm = true;
        if(onConfirm != null)
        {
            onConfirm();
        }
        Close();
    }
}
