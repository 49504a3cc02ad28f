/*
 * Drives one row of the generator list. Data arrives through OnSetData and is drawn by the view,
 * ApplyState shows or enables the upgrade buttons against the current resource and unlock level,
 * and clicks are forwarded to callbacks stored on the slot's data. After a qualifying single
 * upgrade the row plays an expand animation and schedules a collapse two seconds later, while a
 * static event tells the other enabled slots to collapse. Slots join that event in OnEnable and
 * leave it in OnDisable, so disabled slots ignore it.
 */
using Compound;
using DefineStruct;
using UnityEngine;
using BigInteger = System.Numerics.BigInteger;

[PrefabPath("Prefabs/Logic/GeneratorSlot")]
public class GeneratorSlot : SceneUnityDynamicSlot<GeneratorSlotData, GeneratorSlot>
{
    [SerializeField]
    GeneratorSlotView view;

    [SerializeField]
    TS2ButtonDirection upgrade;
    [SerializeField]
    TS2ButtonDirection upgrade_10;
    [SerializeField]
    TS2ButtonDirection upgrade_100;

    [SerializeField]
    Animation m_animExpandButton;

    /// <summary>
    /// Set by OnExpandButton and cleared by OnCollapsButton, so repeated expand or collapse calls
    /// do nothing.
    /// </summary>
    private bool m_bExpandButton = false;

    public delegate void OnClickExpandButtonDelegate(GeneratorSlot _cGeneratorSlot);

    /// <summary>
    /// Static, so one event is shared by all slot instances and each enabled slot subscribes its
    /// own collapse handler.
    /// </summary>
    public static event OnClickExpandButtonDelegate OnClickExpandButtonEvent = null;

	private void OnEnable()
	{
        OnClickExpandButtonEvent += OnEventCollapsAllButton;
        // Rewinds the expand animation whenever the slot is enabled, so a re-enabled slot starts
        // collapsed.
        Initialize();
    }
	private void OnDisable()
	{
        OnClickExpandButtonEvent -= OnEventCollapsAllButton;
    }
	private void Initialize()
	{
        
        InitButton();
    }

    protected override void OnSetData(GeneratorSlotData data)
    {
        this.view.ApplyGeneratorSlotData(data);
    }

    public void ApplyState(BigInteger currentResource, int tapGeneratorLevel)
    {
        // The object name carries the generator id, e.g. GeneratorSlot_5 for id 5.
        this.name = $"GeneratorSlot_{this.data.GeneratorData.ResourceGenerator.ResourceGeneratorId}";

        // A generator unlocks once the tap generator level reaches its required level: with
        // required 3 and current 2 the upgrade button is hidden and the view shows the lock.
        // Affordability uses the cached costs, so UpdateCahsedData must have run on the data
        // first.
        var activeState = this.data.GeneratorData.ResourceGenerator.RequiredTapGeneratorLevel <= tapGeneratorLevel;
        this.upgrade.gameObject.SetActive(activeState);
        if (activeState)
        {
            this.upgrade.SetEnabled(this.data.UpgradeCostCashed <= currentResource);
            this.upgrade_10.SetEnabled(this.data.UpgradeCostCashed_10 <= currentResource);
            this.upgrade_100.SetEnabled(this.data.UpgradeCostCashed_100 <= currentResource);
        }

        this.view.ApplyLockState(this.data, tapGeneratorLevel);
    }

    private bool IsPossibleExpandButton()
	{
        if(UserManager.Inst.IsTutorial() == true)
            return false;

        if (this.data.GeneratorData.UserResourceGenerator.Level <= 1)
		{
            return false;
        }

        // The enabled flag reflects the last ApplyState, which the upgrade callback may already
        // have re-run with the reduced resource.
        if (!this.upgrade.enabledFlag)
		{
            return false;
        }

        return true;
    }

    public void OnClickUpgrade()
    {
        if (this.data.OnClickUpgrade != null && this.upgrade.enabledFlag == true)
        {
            // The callback runs first, so the expand check below sees the level and button state
            // after the upgrade.
            this.data.OnClickUpgrade(this, this.data);
            if(IsPossibleExpandButton())
            {
                // The other slots are told to collapse before this one expands; this slot's own
                // handler ignores the event because it is the sender.
                OnEventExpandButton();
                OnExpandButton();    
                
                // Cancelling first restarts the two-second timer, so quick repeated upgrades keep
                // the row open until two seconds after the last one. Invoke finds the method by
                // name, so OnCollapsButton must keep that name.
                CancelInvoke("OnCollapsButton");

                Invoke("OnCollapsButton", 2.0f);
            }
        }
    }
    public void OnClickUpgrade_10()
    {
        if (this.data.OnClickUpgrade_10 != null && this.upgrade_10.enabledFlag == true)
        {
            this.data.OnClickUpgrade_10(this, this.data);

            if (IsPossibleExpandButton())
            {
                // Multi-level upgrades never expand the row; they only push back a pending
                // collapse, which does nothing if the row is already collapsed.
                CancelInvoke("OnCollapsButton");
                Invoke("OnCollapsButton", 2.0f);
            }
        }
    }
    public void OnClickUpgrade_100()
    {
        if (this.data.OnClickUpgrade_100 != null && this.upgrade_100.enabledFlag == true)
        {
            this.data.OnClickUpgrade_100(this, this.data);

            if (IsPossibleExpandButton())
            {
                CancelInvoke("OnCollapsButton");
                Invoke("OnCollapsButton", 2.0f);
            }
        }
    }
    public void OnClickDoubleBonus()
    {
        if (this.data.OnClickDoubleBonus != null)
        {
            this.data.OnClickDoubleBonus(this, this.data);
        }
    }

    private void InitButton()
	{
        // Stops playback, rewinds the clip state to its start and clears the flag so the next
        // expand plays.
        this.m_animExpandButton.Stop();

        this.m_animExpandButton[this.m_animExpandButton.clip.name].normalizedTime = 0.0f;
        this.m_bExpandButton = false;
    }

    private void OnExpandButton()
	{
        if(this.m_bExpandButton == true)
		{
            return;
		}

        this.m_animExpandButton.Play();
        this.m_bExpandButton = true;
    }

    private void OnCollapsButton()
	{
        if (this.m_bExpandButton == false)
        {
            return;
        }

        // The clip state is enabled at full weight at time zero and sampled once, which writes the
        // clip's first frame onto the object. It is then disabled again so it does not keep
        // playing, leaving the row in its collapsed pose.
        this.m_animExpandButton.Stop();
        this.m_animExpandButton[this.m_animExpandButton.clip.name].enabled = true;
        this.m_animExpandButton[this.m_animExpandButton.clip.name].weight = 1.0f;
        this.m_animExpandButton[this.m_animExpandButton.clip.name].normalizedTime = 0.0f;

        this.m_animExpandButton.Sample();
        this.m_animExpandButton[this.m_animExpandButton.clip.name].enabled = false;
        this.m_bExpandButton = false;
    }

    private void OnEventExpandButton()
	{
        if(OnClickExpandButtonEvent != null)
		{
            OnClickExpandButtonEvent(this);
        }
	}

    private void OnEventCollapsAllButton(GeneratorSlot _cGeneratorSlot)
	{
        // The sender skips itself, so only the other slots collapse.
        if(_cGeneratorSlot == this)
		{
            return;
        }

        OnCollapsButton();
    }
}
