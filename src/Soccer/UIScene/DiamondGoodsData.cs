/*
 * Plain data holder pairing a goods id and price with its name.
 */
using Soccer.Common;
using UnityEngine;
using UnityEngine.UI;
using Soccer.UI.Dialog;

namespace Soccer.UIScene {
    public class DiamondGoodsData {
        public int id;
        public int price;
        public string name;
    }
}
