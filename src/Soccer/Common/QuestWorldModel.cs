
/*
 * Declares QuestWorldModel, which adds nothing to its QuestWorldModelAbstract base.
 */
namespace Soccer.Common
{
	public class QuestWorldModel : QuestWorldModelAbstract
	{
	}
}
