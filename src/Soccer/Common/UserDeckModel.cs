/*
 * Wraps a deck record whose fifteen card-id slots and position pairs are inherited fields, and
 * gives them array, lookup, reorder and view forms. UserCardIds and GetPlayerNo only read the
 * slots. ChangeListCardIds copies them out, swaps entries, and writes all fifteen back, so later
 * reads see the new order. GetPositionForView builds on GetPositionX and GetPositionZ, which only
 * cover slots 1 to 11.
 */
using UnityEngine;

namespace Soccer.Common {
  public class UserDeckModel : UserDeckModelAbstract {
    public Param result;

    [System.Serializable]
    public class Param : UserDeckModelAbstract.Param {
      /// <summary>
      /// Builds a new 15-element array on every read, with slot n at index n-1, so writing into the
      /// returned array leaves the deck unchanged.
      /// </summary>
      public long[] UserCardIds {
        get {
          var ret = new long[15];
          ret[0] = UserCardId1;
          ret[1] = UserCardId2;
          ret[2] = UserCardId3;
          ret[3] = UserCardId4;
          ret[4] = UserCardId5;
          ret[5] = UserCardId6;
          ret[6] = UserCardId7;
          ret[7] = UserCardId8;
          ret[8] = UserCardId9;
          ret[9] = UserCardId10;
          ret[10] = UserCardId11;
          ret[11] = UserCardId12;
          ret[12] = UserCardId13;
          ret[13] = UserCardId14;
          ret[14] = UserCardId15;
          return ret;
        }
      }

      /// <summary>
      /// Checks slots 1 to 15 in order and returns the 1-based number of the first match, so an id
      /// held in two slots reports the lower one; returns 0 when nothing matches.
      /// </summary>
      public int GetPlayerNo(long userCardId) {
        if (UserCardId1 == userCardId) return 1;
        if (UserCardId2 == userCardId) return 2;
        if (UserCardId3 == userCardId) return 3;
        if (UserCardId4 == userCardId) return 4;
        if (UserCardId5 == userCardId) return 5;
        if (UserCardId6 == userCardId) return 6;
        if (UserCardId7 == userCardId) return 7;
        if (UserCardId8 == userCardId) return 8;
        if (UserCardId9 == userCardId) return 9;
        if (UserCardId10 == userCardId) return 10;
        if (UserCardId11 == userCardId) return 11;
        if (UserCardId12 == userCardId) return 12;
        if (UserCardId13 == userCardId) return 13;
        if (UserCardId14 == userCardId) return 14;
        if (UserCardId15 == userCardId) return 15;
        return 0;
      }

      /// <summary>
      /// For each changeList entry at position i, finds that card in the working copy and swaps it
      /// into index i+1. For example, with order [A,B,C,D,...] and changeList [C], i=0 finds C at
      /// index 2 and swaps indexes 1 and 2, giving [A,C,B,D,...]. Index 0 is never a target. If a
      /// match is found for an entry at position 14 or later, i+1 falls outside the 15-element
      /// array and an IndexOutOfRangeException is thrown.
      /// </summary>
      public void ChangeListCardIds(long[] changeList) {
        var ret = new long[15];
        ret[0] = UserCardId1;
        ret[1] = UserCardId2;
        ret[2] = UserCardId3;
        ret[3] = UserCardId4;
        ret[4] = UserCardId5;
        ret[5] = UserCardId6;
        ret[6] = UserCardId7;
        ret[7] = UserCardId8;
        ret[8] = UserCardId9;
        ret[9] = UserCardId10;
        ret[10] = UserCardId11;
        ret[11] = UserCardId12;
        ret[12] = UserCardId13;
        ret[13] = UserCardId14;
        ret[14] = UserCardId15;

        // Entries are applied in order, so each search sees the swaps already made; entries with
        // no match are skipped, and break stops at the first matching slot.
        for (int i = 0; i < changeList.Length; i++) {
          for (int j = 0; j < ret.Length; j++) {
            if (changeList[i] == ret[j]){
              int oldSubstituteIndex = i + 1;
              long tmp = ret[oldSubstituteIndex];
              ret[oldSubstituteIndex] = ret[j];
              ret[j] = tmp;
              break;
            }
          }
        }

        // All fifteen slots are written back, including any the loop did not touch.
        UserCardId1 = ret[0];
        UserCardId2 = ret[1];
        UserCardId3 = ret[2];
        UserCardId4 = ret[3];
        UserCardId5 = ret[4];
        UserCardId6 = ret[5];
        UserCardId7 = ret[6];
        UserCardId8 = ret[7];
        UserCardId9 = ret[8];
        UserCardId10 = ret[9];
        UserCardId11 = ret[10];
        UserCardId12 = ret[11];
        UserCardId13 = ret[12];
        UserCardId14 = ret[13];
        UserCardId15 = ret[14];
      }

      /// <summary>
      /// Slot 1 always yields 0; slots 2 to 11 return their stored x; any other number, including 0
      /// and 12 to 15, also yields 0.
      /// </summary>
      public int GetPositionX(int no) {
        switch (no) {
          case 1: return 0;
          case 2: return Position2x;
          case 3: return Position3x;
          case 4: return Position4x;
          case 5: return Position5x;
          case 6: return Position6x;
          case 7: return Position7x;
          case 8: return Position8x;
          case 9: return Position9x;
          case 10: return Position10x;
          case 11: return Position11x;
          default: return 0;
        }
      }

      /// <summary>
      /// Uses the same slot mapping as GetPositionX, with slot 1 and any number outside 2 to 11
      /// yielding 0.
      /// </summary>
      public int GetPositionZ(int no) {
        switch (no) {
          case 1: return 0;
          case 2: return Position2z;
          case 3: return Position3z;
          case 4: return Position4z;
          case 5: return Position5z;
          case 6: return Position6z;
          case 7: return Position7z;
          case 8: return Position8z;
          case 9: return Position9z;
          case 10: return Position10z;
          case 11: return Position11z;
          default: return 0;
        }
      }

      
      /// <summary>
      /// Dividing by 100f gives float division, so stored x 250 and z -100 become (2.5, -1.0)
      /// rather than truncated integers.
      /// </summary>
      public Vector2 GetPositionForView(int no) {
        return new Vector2(GetPositionX(no) / 100f, GetPositionZ(no) / 100f);
      }

    }
  }
}
