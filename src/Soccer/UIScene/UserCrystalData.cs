/*
 * Holds one item's id, name and owned amount for display, taking the amount from the user's item
 * record, or 0 when there is none.
 */
using UnityEngine;

namespace Soccer.UIScene
{
    public class UserCrystalData
    {
        public int crystalId;
        public string crystalName;
        public int haveNum;

        public UserCrystalData() { }

        public UserCrystalData(Soccer.Common.UserItemModelAbstract.Param userItem, Soccer.Common.ItemModelAbstract.Param item)
        {
            if (userItem != null)
            {
                haveNum = userItem.Amount;
            }
            else
            {
                haveNum = 0;
            }
            crystalId = item.Id;
            crystalName = item.Name;
        }
    }
}
