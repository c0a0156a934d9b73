/*
 * Concrete banner model that adds no members to BannerModelAbstract.
 */
namespace Soccer.Common {
  public class BannerModel : BannerModelAbstract {
  }
}
