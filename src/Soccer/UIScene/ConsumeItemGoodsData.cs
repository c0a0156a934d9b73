/*
 * Plain data holder for a consumable item: its id, diamond count, name and description.
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using UnityEngine;
using UnityEngine.UI;

namespace Soccer.UIScene {
    public class ConsumeItemGoodsData {
        public int itemId;
        public int diamond_num;
        public string name;
        public string description;
    }
}
