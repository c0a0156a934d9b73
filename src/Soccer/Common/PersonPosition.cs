/*
 * Lists player positions numbered from 1, so zero is not a defined position.
 */
namespace Soccer.Common
{
	public enum PersonPosition
	{
		FW = 1,
		MF = 2,
		DF = 3,
		GK = 4
	}
}
