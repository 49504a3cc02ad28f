/*
 * Slot for the tap resource generator, with upgrade buttons for one, ten and a hundred levels.
 * ApplyUpgradeState enables each button by comparing its cached cost with current resources. A
 * click forwards to the matching data callback only when that button is enabled, then plays a
 * pooled level-up effect and raises the static sound event. Outside the tutorial, a single upgrade
 * expands the button panel, and every upgrade size restarts a two-second timer that collapses it.
 */
using System.Numerics;
using UnityEngine;

public class TapResourceGeneratorSlot : SceneUnitySlot<TapResourceGeneratorSlotData, TapResourceGeneratorSlot>
{
	#region Event
	public delegate void OnPlaySoundButtonClickDelegate();
	/// <summary>
	/// Static, so listeners hear clicks from every slot instance.
	/// </summary>
	public static event OnPlaySoundButtonClickDelegate OnPlaySoundButtonClickEvent;
	#endregion Event

	[SerializeField]
	private TapResourceGeneratorSlotView view;
	[SerializeField]
	private TS2ButtonDirection upgrade;
	[SerializeField]
	private TS2ButtonDirection upgrade_10;
	[SerializeField]
	private TS2ButtonDirection upgrade_100;
	[SerializeField]
	private Animation m_animExpandButton = null;
	/// <summary>
	/// Records whether the expand animation is showing; it stops the panel from being expanded or
	/// collapsed twice.
	/// </summary>
	private bool m_bExpandButton = false;

    [SerializeField]
    private FxPlayController_NGUI m_pfFxLevelUp;    
    private Transform m_trYunaRoot;    

	#region MonoBehaviour
	/// <summary>
	/// Start runs after the first OnEnable, so the effect root and pool exist only from then on.
	/// </summary>
	private void Start()
	{
        m_trYunaRoot = YunaFxRoot.tr;
		CreateFxPool();
	}

	/// <summary>
	/// Resets the button panel to its collapsed pose each time the slot is enabled.
	/// </summary>
	private void OnEnable()
	{		
		Initialize();
	}
	#endregion MonoBehaviour

	private void Initialize()
	{		
		InitButton();		
	}

	protected override void OnSetData(TapResourceGeneratorSlotData data)
	{
		this.view.ApplyGeneratorSlotData(data);
	}

	public void ApplyUpgradeState(BigInteger currentResource, int tapGeneratorLevel)
	{
		BigInteger hasResource = currentResource;

		// Each button is enabled when its cost is at most the given resource amount.
		upgrade.SetEnabled(data.UpgradeCostCashed <= hasResource);
		upgrade_10.SetEnabled(data.UpgradeCostCashed_10 <= hasResource);
		upgrade_100.SetEnabled(data.UpgradeCostCashed_100 <= hasResource);
	}

	public void OnClickUpgrade()
	{
		if(this.data.OnClickUpgrade != null && true == this.upgrade.enabledFlag)
		{
			this.data.OnClickUpgrade(this, this.data);
            PlayFxLevelUp();
            OnPlaySoundButtonClick();
			// The flag is read again after the callback has run, so the panel expands only if the
			// button is still enabled.
			if(!UserManager.Inst.IsTutorial() && this.upgrade.enabledFlag == true)
			{
				OnExpandButton();
				// Invoke finds the collapse method by name, so renaming OnCollapsButton stops the
				// collapse. Cancelling first restarts the two-second delay.
				CancelInvoke("OnCollapsButton");
				Invoke("OnCollapsButton", 2f);
			}
		}
	}

	public void OnClickUpgrade_10()
	{
		if (this.data.OnClickUpgrade_10 != null && true == this.upgrade_10.enabledFlag)
		{
			this.data.OnClickUpgrade_10(this, this.data);
			PlayFxLevelUp();
            OnPlaySoundButtonClick();
			if(!UserManager.Inst.IsTutorial())
			{
				CancelInvoke("OnCollapsButton");
				Invoke("OnCollapsButton", 2f);
			}
		}
	}

	public void OnClickUpgrade_100()
	{
		if (this.data.OnClickUpgrade_100 != null && true == this.upgrade_100.enabledFlag)
		{
			this.data.OnClickUpgrade_100(this, this.data);
			PlayFxLevelUp();
            OnPlaySoundButtonClick();
			if(!UserManager.Inst.IsTutorial())
			{
				CancelInvoke("OnCollapsButton");
				Invoke("OnCollapsButton", 2f);
			}
		}
	}

	/// <summary>
	/// Unlike the upgrade buttons, this checks no enabled flag and leaves the panel alone.
	/// </summary>
	public void OnClickDoubleBonus()
	{
		if(this.data.OnClickDoubleBonus != null)
		{
			this.data.OnClickDoubleBonus(this, this.data);
            PlayFxLevelUp();
            OnPlaySoundButtonClick();
        }
	}

    #region Fx
    void CreateFxPool()
    {
        m_pfFxLevelUp.CreatePool_NGUI();
    }

    void PlayFxLevelUp()
    {
        // Spawns at the root's local position and reparents under the root; a null spawn skips the
        // effect.
        var level_up = m_pfFxLevelUp.Spawn_NGUI(m_trYunaRoot.localPosition);
        if (null != level_up)
        {
            level_up.gameObject.SetActive(true);
            level_up.transform.SetParentEx(m_trYunaRoot);
            level_up.Play();
        }

    }
    #endregion Fx

    #region Event
    void OnPlaySoundButtonClick()
    {
        if (null != OnPlaySoundButtonClickEvent)
        {
            OnPlaySoundButtonClickEvent();
        }
    }
    #endregion Event

    #region BetterButton

    void InitButton()
	{
		m_animExpandButton.Stop();
		// Rewinds to the clip's first frame after stopping.
		m_animExpandButton[m_animExpandButton.clip.name].normalizedTime = 0.0f;

		m_bExpandButton = false;
	}

	void OnExpandButton()
	{
		if(m_bExpandButton)
			return;

		m_animExpandButton.Play();

		m_bExpandButton = true;
	}

	void OnCollapsButton()
	{
		if(!m_bExpandButton)
			return;

		// Stopping alone leaves the last pose. Enabling the state at full weight at time zero and
		// sampling writes the first frame, and then the state is disabled again.
		m_animExpandButton.Stop();

		m_animExpandButton[m_animExpandButton.clip.name].enabled = true;
		m_animExpandButton[m_animExpandButton.clip.name].weight = 1.0f;
		m_animExpandButton[m_animExpandButton.clip.name].normalizedTime = 0.0f;
		m_animExpandButton.Sample();
		m_animExpandButton[m_animExpandButton.clip.name].enabled = false;

		m_bExpandButton = false;
	}

	#endregion BetterButton
}
