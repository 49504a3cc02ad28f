/*
 * Pairs a costume item table row with the user's owned costume record; it only carries data.
 */
using UnityEngine;
using Compound;

namespace Compound
{
//------------------------------------------------------------------------------
public class CostumeItemInventoryData
//------------------------------------------------------------------------------
{
    public Table.CostumeItem CostumeItem;
    public User.UserCostumeItem UserCostumeItem;
}
}
