/*
 * Groups the daily event table rows with the user's daily event record into one object, with no
 * logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Table;
using User;

namespace Compound
{
//------------------------------------------------------------------------------
public class DailyEventData
//------------------------------------------------------------------------------
{
    public List<DailyEvent> DailyEventList;
    public UserDailyEvent UserDailyEvent;
}
}
