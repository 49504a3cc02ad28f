/*
 * Derives a tap skill's value, active time, cooldown and upgrade cost from its table row and the
 * user's skill level. It also turns one activation into a timed list of START, INTERVAL and FINISH
 * events. CreateEvent first writes start, finish and ready times into the user's activation
 * history when that history exists, then builds the events. SkillEffectEvent.Compare orders the
 * events by time and then by type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Numerics;
using UnityEngine.UI;
using Table;
using User;

namespace Compound
{
//------------------------------------------------------------------------------
public class TapSkillData
//------------------------------------------------------------------------------
{
    public TapSkill Skill;
    public User.UserTapSkill UserSkill;
    public UserTapSkillActiveHistory UserSkillActiveHistory;

    /// <summary>
    /// A skill the user has not learned has value 0.
    /// </summary>
    public int GetValue()
    {
        if (UserSkill != null)
            return GetValue(UserSkill.Level);
        else
            return 0;
    }

    public BigInteger GetUpgradeCost()
    {
        if (UserSkill != null)
            return GetUpgradeCost(UserSkill.Level);
        else
            return Skill.Cost;
    }

    public double GetActiveSeconds()
    {
        if (UserSkill != null)
            return GetActiveSeconds(UserSkill.Level);
        else
            return Skill.ActiveSeconds;
    }

    /// <summary>
    /// Grows linearly, so level 1 gives the base value; for example, value 3, 2 per level and level
    /// 4 give 3 + 3 × 2 = 9.
    /// </summary>
    public int GetValue(int level)
    {
        return this.Skill.Value + (level - 1) * this.Skill.AddValuePerLevel;
    }

    public BigInteger GetUpgradeCost(int level)
    {
        // Level 0 means not learned, so the first purchase costs Cost and every later level costs
        // the flat UpgradeCost.
        if (level == 0)
            return Skill.Cost;
        else
            return Skill.UpgradeCost;
    }

    public double GetActiveSeconds(int level)
    {
        return this.Skill.ActiveSeconds + (level - 1) * this.Skill.AddActiveSecondsPerLevel;
    }

    public double GetCooltime(int cooltimeReduce)
    {
        // cooltimeReduce is a percentage; for example, a delay of 60 seconds with a reduction of
        // 25 gives 60 × 75 × 0.01 = 45 seconds.
        return this.Skill.DelaySeconds * (100 - cooltimeReduce) * 0.01;
    }

    /// <summary>
    /// 레벨업시 다음 레벨.
    /// </summary>
    public int GetNextLevel()
    {
        return UserSkill == null ? 1 : UserSkill.Level + 1;
    }

    /// <summary>
    /// Ready time counts from the start rather than from the finish, so the cooldown runs during
    /// the active period.
    /// </summary>
    private void ApplyCooltime(DateTime startTime, int cooltimeReduce)
    {
        var activeSeconds = GetActiveSeconds();
        var cooltime = GetCooltime(cooltimeReduce);

        UserSkillActiveHistory.ActivateStartTime = startTime;
        UserSkillActiveHistory.ActivateFinishTime = startTime.AddSeconds(activeSeconds);
        UserSkillActiveHistory.ActivateReadyTime = startTime.AddSeconds(cooltime);
    }

    public List<SkillEffectEvent> CreateEvent(DateTime startTime, int cooltimeReduce = 0)
    {
        // The history is updated only when present, but the events are built either way.
        if (UserSkillActiveHistory != null)
            ApplyCooltime(startTime, cooltimeReduce);

        var activeSeconds = GetActiveSeconds();

        var events = new List<SkillEffectEvent>();

        events.Add(new SkillEffectEvent()
        {
            Type = SkillEffectEventType.START,
            Time = startTime,
            Data = this
        });

        if (Skill.IsIntervalSkill())
        {
            // For interval skills the value is the number of ticks per measure window, and
            // loopCount is the number of whole windows in the active time, at least one; for
            // example, active 10, window 4 and value 2 give 2 windows, spacing 2 and ticks at 0,
            // 2, 4 and 6.
            var intervalCount = GetValue();
            var loopCount = Mathf.Max(1, (int)(activeSeconds / Skill.IntervalMesureTime));

            var delta = Skill.IntervalMesureTime / intervalCount;
            for (int loop = 0; loop < loopCount; ++loop)
            {
                var intervalTime = Skill.IntervalMesureTime * loop;

                for (int i = 0; i < intervalCount; ++i)
                {
                    events.Add(new SkillEffectEvent()
                    {
                        Type = SkillEffectEventType.INTERVAL,
                        Time = startTime.AddSeconds(intervalTime + i * delta),
                        Data = this
                    });
                }
            }
            // FINISH falls at the end of the last whole window, 8 in the example rather than 10,
            // and it falls after the active time when that is shorter than one window.
            events.Add(new SkillEffectEvent()
            {
                Type = SkillEffectEventType.FINISH,
                Time = startTime.AddSeconds(Skill.IntervalMesureTime * loopCount),
                Data = this
            });
        }
        else
        {
            // Non-interval skills finish exactly when the active time ends.
            events.Add(new SkillEffectEvent()
            {
                Type = SkillEffectEventType.FINISH,
                Time = startTime.AddSeconds(activeSeconds),
                Data = this
            });
        }

        return events;
    }
}

//------------------------------------------------------------------------------
public class SkillEffectEvent
//------------------------------------------------------------------------------
{
    public SkillEffectEventType Type;
    public DateTime Time;
    public TapSkillData Data;
    public bool Skip;

    //------------------------------------------------------------------------------
    public static int Compare(SkillEffectEvent l, SkillEffectEvent r)
    //------------------------------------------------------------------------------
    {
        // At equal times the enum order of Type breaks the tie, so that declaration order decides
        // which event type comes first at one instant.
        var ret = DateTime.Compare(l.Time, r.Time);

        if (ret == 0)
            ret = l.Type.CompareTo(r.Type);

        return ret;
    }
}
}
