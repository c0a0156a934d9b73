/*
 * Town building record with nothing added to its base model.
 */
namespace Soccer.Common
{
	public class TownBuildingModel : TownBuildingModelAbstract
	{

	}
}
