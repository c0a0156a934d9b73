/*
 * Adds a TapType enum, APP as 0 and AREA as 1, to the tap item model.
 */
namespace Soccer.Common {
  public class TapItemObjectModel : TapItemObjectModelAbstract {
    public enum TapType {
      APP = 0,
      AREA = 1,
    }
  }
}
