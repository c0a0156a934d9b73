/*
 * Declares a model whose behaviour comes entirely from UserConsumeItemUseModelAbstract.
 */
namespace Soccer.Common
{
    public class UserConsumeItemUseModel : UserConsumeItemUseModelAbstract
    {
    }
}
