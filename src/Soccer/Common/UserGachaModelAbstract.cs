/*
 * Base for the user gacha model; its Type enum has Normal as 0 and Once as 1.
 */
namespace Soccer.Common {
  /// <summary>
  /// ユーザーのガチャ
  /// </summary>
  public abstract class UserGachaModelAbstract : BaseModel {
    public enum Type {
      Normal = 0,
      Once = 1,
    }
  }
}
