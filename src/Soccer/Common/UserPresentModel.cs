/*
 * Defines present categories and extends the present param with typed wrappers over underscore
 * fields. Type casts between int t0 and PresentType both ways. ResultText falls back to Text when
 * its own field is empty. IsDetail stores a bool as 0 or 1.
 */
namespace Soccer.Common {
  public class UserPresentModel : UserPresentModelAbstract {
    public Param result;

    public enum PresentType {
      Money = 1,
      Gold = 2,
      Spirit = 3,
      Item = 4,
      Card = 5,
      TownBuilding = 6,      
      GachaTicket = 10,
      Medal = 20,
      SelectCard = 100,
      /// <summary>
      /// Values are not sequential, and the Type getter casts any int, so an unlisted code gives an
      /// unnamed value.
      /// </summary>
      ROULETTE_ITEM = 99,     // ルーレットのアイテム枠
    }
    [System.Serializable]
    public class Param : Soccer.Common.UserPresentModelAbstract.Param {
      public PresentType Type { get { return (PresentType)t0; } set { t0 = (int)value; } }
      /// <summary>
      /// A null or empty _rt makes the getter return Text; setting "" restores that fallback.
      /// </summary>
      public string ResultText { get { return string.IsNullOrEmpty(_rt) ? Text : _rt; } set { _rt = value; } }
      public string Name { get { return _nm; } set { _nm = value; } }
      public string CreatedAtString { get { return _cAt; } set { _cAt = value; } }
      public long ExpireAt { get{ return _exp; } set { _exp = value; } }
      /// <summary>
      /// Setting writes 1 or 0, while reading treats any positive value as true.
      /// </summary>
      public bool IsDetail { get{ return _dt > 0; } set { _dt = value ? 1 : 0; } }
      public PresentDetailModel.Param presentDetail { get { return _dti; } set { _dti = value; } }

      public string _nm; // Name
      public string _cAt; // CreatedAtString
      public long _exp; // ExpireAt
      public string _rt; // ResultText
      public int _dt; // IsDetail

      public PresentDetailModel.Param _dti; // PresentDetailModel.Param
    }
  }
}
