/*
 * Plain data holders: a gacha id with its list of player ids, and a pickup character bundling a
 * cabinet number, card and person parameters, and its GachaChr script.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;

public class GachaPickup {
  public int gachaId;
  public List<int> listPlayers = new List<int>();
}

public class PickupChr {
  public int cabinetNo;
  public CardModel.Param cardParam = null;
  public PersonCustomModel.Param personParam = null;
  public GachaChr chrScr;
  public PickupChr(int cabinetNo, CardModel.Param card, PersonCustomModel.Param person, GachaChr chrScr) {
    this.cabinetNo = cabinetNo;
    this.cardParam = card;
    this.personParam = person;
    this.chrScr = chrScr;
  }
}
