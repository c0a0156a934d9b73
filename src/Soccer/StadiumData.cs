/*
 * Maps stadium id and level to an image index, three per stadium: id 2, level 3 gives 5.
 */
namespace Soccer {
	namespace UIScene {
		public class StadiumData {
			public long		id;
			public int		stadiumId;
			public int		stadiumLevel;
			public string	typeName;
			public string	name;
			public int		stadiumModelId;
			
			public int GetStadiumImageIndex()
			{
				return (stadiumId - 1) * 3 + (stadiumLevel - 1);
			}
		}
	} // end namespace
} // end namespace
