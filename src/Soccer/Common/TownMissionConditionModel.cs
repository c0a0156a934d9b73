/*
 * Town mission condition record with nothing added to its base model.
 */
namespace Soccer.Common
{
	public class TownMissionConditionModel : TownMissionConditionModelAbstract
	{
		
	}
}
