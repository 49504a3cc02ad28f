/*
 * Runs an offline, greedy growth simulation on a JSON copy of the player's save and lists each
 * step. Initialize clones the save. OnClickSimulate builds a fresh UserManager over that copy and
 * loops: it refreshes and sorts cached upgrade costs, then buys the cheapest affordable generator
 * or an eligible, cheaper costume, or else fast-forwards enough seconds of tap plus passive income
 * to afford it. The loop stops when the tap generator reaches the target level, when income is
 * zero or when the time limit passes. OnClickSave then either saves the simulated state and
 * reloads the first scene, or just closes.
 */
using System;
using System.Numerics;
using Compound;

using System.Collections.Generic;
using System.Linq;
using Pathfinding.Serialization.JsonFx;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using DefineStruct;

[PrefabPath("Prefabs/Logic/SimulationPopup")]
public class SimulationPopup : Popup
{
    /// <summary>
    /// Taps per second, target tap generator level and hour limit; when their text does not parse
    /// they fall back to 5, 100 and 100.
    /// </summary>
    [SerializeField]
    private UIInput tapCountPerSec;
    [SerializeField]
    private UIInput tapGeneratorLevel;

    [SerializeField]
    private UIInput limitHour;

    /// <summary>
    /// Virtual list that shows one log line per item; LevelLog holds the one-line summary.
    /// </summary>
    [SerializeField]
    private UIWrapContent log;
    [SerializeField]
    private UILabel LevelLog;

    /// <summary>
    /// Private JSON copy of the save; the simulation changes only this object.
    /// </summary>
    private UserField userField;

    /// <summary>
    /// Stays null until the first simulation, which is how Update and OnClickSave tell whether a
    /// run has happened.
    /// </summary>
    private UserManager userManager;

    protected override void OnClose()
    {
    }

    protected override void OnOpen()
    {
    }

    /// <summary>
    /// Before any run the summary label shows the debug tick values; after a run it keeps the
    /// result.
    /// </summary>
    private void Update()
    {
        if (null == userManager)
        {
            LevelLog.text = string.Format("{0} {1}", DebugPopup.LastTick, DebugPopup.NextTick);
        }
    }

    /// <summary>
    /// Initialize must run before OnClickSimulate, because the simulation reads the cloned save
    /// that it sets up.
    /// </summary>
    public static SimulationPopup Create(UserField userField, DateTime now)
    {
        var popup = Popup.CreatePopup<SimulationPopup>();
        popup.Initialize(userField, now);
        return popup;
    }
    public void Initialize(UserField userField, DateTime now)
    {
        // The live save is round-tripped through JSON so the simulation mutates a separate copy;
        // OnPostLoad reads the saved amounts back into the copy.
        userField.OnPreSave(now);
        string serialized = JsonWriter.Serialize(userField);
        this.userField = JsonReader.Deserialize<UserField>(serialized);
        this.userField.OnPostLoad();
    }

    /// <summary>
    /// Pairs a generator with its upgrade cost, read once per loop pass so that sorting compares
    /// stored values.
    /// </summary>
    public class ResourceGeneratorDataUpgradeCashed
    {
        public Compound.ResourceGeneratorData GeneratorData;
        public BigInteger UpgradeCostCashed { get; private set; }

        public void UpdateCashedData()
        {
            this.UpgradeCostCashed = GeneratorData.GetUpgradeCost();
        }
    }

    /// <summary>
    /// Caches a costume's cost and whether its requirements are met; the sort and the purchase test
    /// both use these values.
    /// </summary>
    public class CostumeUpgradeCashed
    {
        public CostumeItemShopData CostumeData;
        
        public BigInteger UpgradeCostCashed { get; private set; }
        public bool CheckRequireComplete { get; private set; }

        public void UpdateCashedData()
        {
            CheckRequireComplete = CostumeData.CheckReqirementComplete();
            UpgradeCostCashed = CostumeData.GetCost();
        }
    }

    public void OnClickSimulate()
    {
        // A fresh manager is built over the copied save on each press.
        userManager = new UserManager();
        userManager.Init(userField);
        List<string> logList = new List<string>();

        // When parsing fails, TryParse writes zero, so an unreadable field is set back to the
        // shown default.
        int tapCountPerSec;
        if (!int.TryParse(this.tapCountPerSec.value, out tapCountPerSec))
            tapCountPerSec = 5;

        int tapGeneratorLevel;
        if (!int.TryParse(this.tapGeneratorLevel.value, out tapGeneratorLevel))
            tapGeneratorLevel = 100;

        int limitHour;
        if (!int.TryParse(this.limitHour.value, out limitHour))
            limitHour = 100;

        // The tap generator is appended to the passive generators so that one sorted list picks
        // the cheapest upgrade across all of them.
        TapSkillProcessor tapProcessor = userManager.GetTapSkillProcessor();

        var generatorData = tapProcessor.ResourceGeneratorData;

        var passive = userManager.GetPassiveResourceGeneratorDataList();
        passive.Add(generatorData);

        var cashedList = passive.ConvertAll((d) => new ResourceGeneratorDataUpgradeCashed()
        {
            GeneratorData = d
        });
        var costumeList = userManager.GetCostumeItemShopDataList().ConvertAll((d) => new CostumeUpgradeCashed()
        {
            CostumeData = d
        });

        // Level before the run, reported in the summary.
        int startLevel = generatorData.UserResourceGenerator.Level;

        // Simulated clock used only for log timestamps; performSec separately counts the elapsed
        // simulated seconds.
        DateTime nextSec = userField.saveDate.AddHours(9);
        double performSec = 0;

        // Ends once the tap generator reaches the target level; the zero-income and time-limit
        // checks below are the other exits.
        while (generatorData.UserResourceGenerator.Level < tapGeneratorLevel)
        {
            // Costs change after every purchase, so the caches are refreshed and both lists
            // re-sorted on each pass. Both lists need at least one entry, since their first items
            // are read.
            cashedList.ForEach(r => r.UpdateCashedData());
            costumeList.ForEach(c => c.UpdateCashedData());

            cashedList.Sort(CompareUpgradeCost);
            costumeList.Sort(CompareCostumeItemGrade);

            // Cheapest generator, and the costume ranked first by CompareCostumeItemGrade, which
            // is not necessarily the cheapest costume.
            var min = cashedList[0];
            var cmin = costumeList[0];

            // Hearts are the currency that every purchase is compared against.
            var heart = userManager.GetHeartResource().Amount;

            BigInteger needBigInt;
            // A costume is taken only when its requirements are met and strictly cheaper than the
            // cheapest generator; on a tie the generator wins.
            if (cmin.CheckRequireComplete && cmin.UpgradeCostCashed < min.UpgradeCostCashed)
            {
                // needBigInt is the shortfall; zero or below means the costume is affordable now.
                // Otherwise the shortfall stays set and drives the wait below.
                needBigInt = BigInteger.Subtract(cmin.UpgradeCostCashed, heart);
                if (needBigInt <= 0)
                {
                    BigInteger cost = cmin.UpgradeCostCashed;
                    userManager.BuyCostumeItem(cmin.CostumeData);
                    BigInteger afterHeart = userManager.GetHeartResource().Amount;
                    int count = userManager.GetCostumeCount();
                    // Logs the time, the costume name, the owned count before and after, the cost,
                    // and hearts before and after.
                    logList.Add(string.Format("[{0}] {1} {2}=>{3} (-{4}) h:{5}->{6}", nextSec.ToString("HH:mm:ss"),
                        cmin.CostumeData.CostumeItemShop.Name, count -1, count,
                        cost.ToUIString(), heart.ToUIString(), afterHeart.ToUIString()));
                    // A purchase restarts the pass so that costs are re-read before the next
                    // choice.
                    continue;
                }
            }
            else
            {
                needBigInt = BigInteger.Subtract(min.UpgradeCostCashed, heart);
                if (needBigInt <= 0)
                {
                    BigInteger cost = min.UpgradeCostCashed;
                    var upgradeResult = userManager.UpgradeGenerator(min.GeneratorData);
                    // When the upgrade returns a different level record, it is stored on the
                    // cached data so that later level reads, including the loop condition, see the
                    // new level.
                    if (!ReferenceEquals(min.GeneratorData.UserResourceGenerator, upgradeResult.UserResourceGenerator))
                    {
                        min.GeneratorData.UserResourceGenerator = upgradeResult.UserResourceGenerator;
                    }
                    // After a level-up, a ready double-income bonus is applied straight away.
                    if (min.GeneratorData.ReadyDoubleIncomeBonus())
                    {
                        userManager.UpgradeDoubleBonusGenerator(min.GeneratorData);
                    }
                    BigInteger afterHeart = userManager.GetHeartResource().Amount;

                    logList.Add(string.Format("[{0}] {1} {2}=>{3} (-{4}) h:{5}->{6}", nextSec.ToString("HH:mm:ss"),
                        min.GeneratorData.ResourceGenerator.Name,
                        min.GeneratorData.UserResourceGenerator.Level - 1,
                        min.GeneratorData.UserResourceGenerator.Level,
                        cost.ToUIString(), heart.ToUIString(), afterHeart.ToUIString()));
                    continue;
                }
            }
            {
                // Income per simulated second: tap income times taps per second, plus the income
                // of each generator in the passive list.
                BigInteger tapIncome = BigInteger.Multiply(tapProcessor.GetIncome(), tapCountPerSec);
                BigInteger passiveIncome = 0;
                foreach (var passiveData in userManager.GetPassiveResourceGeneratorDataList())
                {
                    passiveIncome += passiveData.GetIncome();
                }

                BigInteger income = BigInteger.Add(tapIncome, passiveIncome);
                // Zero income could never close the gap, so the run ends here instead of dividing
                // by zero.
                if (income.IsZero)
                {
                    break;
                }

                // Seconds to wait is the shortfall divided by income, rounded up: a shortfall of
                // 250 at income 100 gives 2 remainder 50, so 3 seconds.
                var needSec = BigInteger.DivRem(needBigInt, income, out BigInteger lastSec);
                if(lastSec > 0)
                {
                    needSec++;
                }

                var addIncome = BigInteger.Multiply(income, needSec);
                // Credits the whole wait's income in one call rather than second by second.
                userManager.CalcCustomIncome(userField.saveDate, addIncome);
                nextSec = nextSec.AddSeconds((double)needSec);
                performSec += (double)needSec;

                logList.Add(string.Format("[{0}] {4}초 인컴 +{1} ({2}/t+{3}/s)", nextSec.ToString("HH:mm:ss"), 
                    addIncome.ToUIString(), tapIncome.ToUIString(), passiveIncome.ToUIString(), needSec.ToString()));
                
                // Checked after the clock advances, so the last wait can pass the limit; a limit
                // of 100 hours is 360000 seconds.
                if (performSec > limitHour * 3600)
                {
                    logList.Add(string.Format("시간제한 종료", nextSec.ToString("HH:mm:ss"), performSec));
                    break;
                }
            }
        }

        logList.Add(string.Format("[{0}] 총 수행시간 {1}초", nextSec.ToString("HH:mm:ss"), performSec));

        int endLevel = generatorData.UserResourceGenerator.Level;
        logList.Add(string.Format("[{0}] 소녀 레벨 {1} => {2}", nextSec.ToString("HH:mm:ss"), startLevel, endLevel));

        // Splits elapsed seconds into hours, minutes and seconds: 3725 becomes 01:02:05. Hours are
        // not wrapped at 24.
        int intPerformSec = (int)performSec;

        int remainder = 0;
        int hour = Math.DivRem(intPerformSec, 3600, out remainder);
        
        int second = 0;
        int minute = Math.DivRem(remainder, 60, out second);

        var time = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);

        LevelLog.text = string.Format("[{0}] 소녀 레벨 {1} => {2}", time, startLevel, endLevel);

        // The handler maps each real index to a log line and blanks cells outside the range.
        log.minIndex = 0;
        log.maxIndex = logList.Count;
        log.onInitializeItem = (go, wIndoex, rIndex) =>
        {
            int index = rIndex;
            if (0 <= index && index < logList.Count)
            {
                go.GetComponent<UILabel>().text = logList[index];
            }
            else
            {
                go.GetComponent<UILabel>().text = string.Empty;
            }
        };
    }

    /// <summary>
    /// Sorts by ascending upgrade cost, so the first entry is the cheapest generator.
    /// </summary>
    int CompareUpgradeCost(ResourceGeneratorDataUpgradeCashed l, ResourceGeneratorDataUpgradeCashed r)
    {
        BigInteger lvalue = l.UpgradeCostCashed;
        BigInteger rvalue = r.UpgradeCostCashed;

        return lvalue.CompareTo(rvalue);
    }

    /// <summary>
    /// Costumes whose requirements are met sort first; among equals, the higher collection id comes
    /// first.
    /// </summary>
    int CompareCostumeItemGrade(CostumeUpgradeCashed l, CostumeUpgradeCashed r)
    {
        int ll = l.CheckRequireComplete == true ? 0 : 1;
        int rr = r.CheckRequireComplete == true ? 0 : 1;

        if (ll != rr)
        {
            return ll.CompareTo(rr);
        }

        int lcc = l.CostumeData.CostumeItemShop.CostumeCollectionId;
        int rcc = r.CostumeData.CostumeItemShop.CostumeCollectionId;

        return rcc.CompareTo(lcc);
    }

    /// <summary>
    /// After a run, the simulated state is saved through the manager and scene 0 is reloaded; with
    /// no run, the popup just closes.
    /// </summary>
    public void OnClickSave()
    {
        if (null != userManager)
        {
            userManager.Save();
            SceneManager.LoadScene(0);
        }
        else
        {
            Close();
        }
    }
}
