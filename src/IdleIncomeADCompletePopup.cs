/*
 * Reports the reward after the idle-income ad. It shows twice the given idle income in a
 * system-string message and runs the confirm callback, if there is one, when the popup closes.
 */
using DefineStruct;
using System.Numerics;
using UnityEngine;

[PrefabPath("Prefabs/Logic/IdleIncomeADCompletePopup")]
public class IdleIncomeADCompletePopup : Popup
{
    [SerializeField]
    private UILabel IncomeMessage;

    private System.Action onConfirm;



    public static IdleIncomeADCompletePopup Create(BigInteger idleIncome, System.Action onComfirm)
    {
        var popup = CreatePopup<IdleIncomeADCompletePopup>();
        popup.Initialize(idleIncome, onComfirm);
        return popup;
    }

    private void Initialize(BigInteger idleIncome, System.Action onConfirm)
    {
        this.onConfirm = onConfirm;
        // The caller passes the base income and the doubling happens here, so an income of 150 is
        // shown as the UI string of 300.
        IncomeMessage.text = string.Format(GgUtil.GetSystemString(eSystemStringType.Common_3000115), (idleIncome * 2).ToUIString());
    }

    protected override void OnClose()
    {
        if (onConfirm != null)
        {
            onConfirm();
        }
    }

    protected override void OnOpen()
    {

    }
}
