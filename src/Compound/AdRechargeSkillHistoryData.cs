/*
 * Holds a recharge time in seconds together with the user's ad-recharge skill history record, with
 * no logic of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Table;
using User;

namespace Compound
{
//------------------------------------------------------------------------------
public class AdRechargeSkillHistoryData
//------------------------------------------------------------------------------
{
    public int AdSkillRechargeSeconds;
    public UserAdRechargeSkillHistory UserAdRechargeSkillHistory;
}
}
