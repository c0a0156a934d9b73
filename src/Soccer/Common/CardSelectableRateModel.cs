/*
 * Model whose only member is an enum with the single value __NO_DATA__ = 0, the default of an
 * unset OwnType.
 */
namespace Soccer.Common {
  /// <summary>
  /// 選択カードの所持状況
  /// </summary>
  public class CardSelectableRateModel : BaseModel {
    public enum OwnType {
      __NO_DATA__ = 0,
    }
  }
}
