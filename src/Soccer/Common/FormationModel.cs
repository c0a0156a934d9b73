/*
 * Formation model that turns stored integer positions into pitch coordinates. Apply builds two
 * lists on result: positions divides each stored value by 100, and enemyPositions does the same
 * but mirrors z as (100 - z)/100. The second Param constructor runs the reverse, packing
 * coordinates back into integers, and GetPositionX and GetPositionZ read single stored values by
 * player number. The lists start empty from their initializers, so Apply must run before they are
 * read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	public class FormationModel : FormationModelAbstract
	{
		public FormationModel.Param result;

		/// <summary>
		/// Does not call base.Apply; a null result throws here.
		/// </summary>
		public override void Apply()
		{
			result.CreatePositions();
			result.CreateEnemyPositions();
		}

		[Serializable]
		public class Param : FormationModelAbstract.Param
		{
			/// <summary>
			/// Filled by CreatePositions: index 0 is a zero placeholder, indexes 1 to 10 hold
			/// players 2 to 11, and indexes 11 to 15 are zero padding.
			/// </summary>
			[SerializeField]
			public List<Vector2> positions = new List<Vector2>();

			public List<Vector2> enemyPositions = new List<Vector2>();

			/// <summary>
			/// Commonのコンストラクタを使う場合は、明示的に記述し直してください。
			/// </summary>
			public Param()
			{
			}

			/// <summary>
			/// 送り返す用
			/// </summary>
			/// <param name="id"></param>
			/// <param name="name"></param>
			/// <param name="positions"></param>
			public Param(int id, string name, List<Vector2> positions)
			{
				// Reverse of CreatePositions: entries 1 to 10 become Position2 to Position11,
				// multiplied by 100 and truncated toward zero, e.g. x 0.456 becomes 45; entry 0 is
				// ignored and fewer than 11 entries makes the indexing throw.
				this.Id = id;
				this.Name = name;
				this.Position2x = (int)(positions[1].x * 100);
				this.Position2z = (int)(positions[1].y * 100);

				this.Position3x = (int)(positions[2].x * 100);
				this.Position3z = (int)(positions[2].y * 100);

				this.Position4x = (int)(positions[3].x * 100);
				this.Position4z = (int)(positions[3].y * 100);

				this.Position5x = (int)(positions[4].x * 100);
				this.Position5z = (int)(positions[4].y * 100);

				this.Position6x = (int)(positions[5].x * 100);
				this.Position6z = (int)(positions[5].y * 100);

				this.Position7x = (int)(positions[6].x * 100);
				this.Position7z = (int)(positions[6].y * 100);

				this.Position8x = (int)(positions[7].x * 100);
				this.Position8z = (int)(positions[7].y * 100);

				this.Position9x = (int)(positions[8].x * 100);
				this.Position9z = (int)(positions[8].y * 100);

				this.Position10x = (int)(positions[9].x * 100);
				this.Position10z = (int)(positions[9].y * 100);

				this.Position11x = (int)(positions[10].x * 100);
				this.Position11z = (int)(positions[10].y * 100);
			}

			public void CreatePositions()
			{
				// Entry 0 and entries 11 to 15 are Vector2.zero, entries 1 to 10 are players 2 to
				// 11 as x/100 and z/100; e.g. Position5x 30 and Position5z 45 give entry 4 = (0.3,
				// 0.45).
				List<Vector2> list = new List<Vector2>();
				list.Add(Vector2.zero);
				list.Add(new Vector2(this.Position2x / 100f, this.Position2z / 100f));
				list.Add(new Vector2(this.Position3x / 100f, this.Position3z / 100f));
				list.Add(new Vector2(this.Position4x / 100f, this.Position4z / 100f));
				list.Add(new Vector2(this.Position5x / 100f, this.Position5z / 100f));
				list.Add(new Vector2(this.Position6x / 100f, this.Position6z / 100f));
				list.Add(new Vector2(this.Position7x / 100f, this.Position7z / 100f));
				list.Add(new Vector2(this.Position8x / 100f, this.Position8z / 100f));
				list.Add(new Vector2(this.Position9x / 100f, this.Position9z / 100f));
				list.Add(new Vector2(this.Position10x / 100f, this.Position10z / 100f));
				list.Add(new Vector2(this.Position11x / 100f, this.Position11z / 100f));
				// Trailing zeros pad the list to 16 entries.
				list.Add(Vector2.zero);
				list.Add(Vector2.zero);
				list.Add(Vector2.zero);
				list.Add(Vector2.zero);
				list.Add(Vector2.zero);
				// The list is replaced rather than appended to, so repeated Apply calls don't grow
				// it.
				this.positions = list;
			}

			public void CreateEnemyPositions()
			{
				// Same layout as CreatePositions, but z is flipped to (100 - z)/100, so stored z
				// 45 gives 0.55 while x is unchanged.
				List<Vector2> list = new List<Vector2>();
				list.Add(Vector2.zero);
				list.Add(new Vector2(this.Position2x / 100f, (100 - this.Position2z) / 100f));
				list.Add(new Vector2(this.Position3x / 100f, (100 - this.Position3z) / 100f));
				list.Add(new Vector2(this.Position4x / 100f, (100 - this.Position4z) / 100f));
				list.Add(new Vector2(this.Position5x / 100f, (100 - this.Position5z) / 100f));
				list.Add(new Vector2(this.Position6x / 100f, (100 - this.Position6z) / 100f));
				list.Add(new Vector2(this.Position7x / 100f, (100 - this.Position7z) / 100f));
				list.Add(new Vector2(this.Position8x / 100f, (100 - this.Position8z) / 100f));
				list.Add(new Vector2(this.Position9x / 100f, (100 - this.Position9z) / 100f));
				list.Add(new Vector2(this.Position10x / 100f, (100 - this.Position10z) / 100f));
				list.Add(new Vector2(this.Position11x / 100f, (100 - this.Position11z) / 100f));
				list.Add(Vector2.zero);
				list.Add(Vector2.zero);
				list.Add(Vector2.zero);
				list.Add(Vector2.zero);
				list.Add(Vector2.zero);
				this.enemyPositions = list;
			}

			public int GetPositionX(int no)
			{
				// Player 1 and any number outside 1 to 11 return 0, consistent with the zero entry
				// 0 in the built lists.
				switch (no)
				{
				case 1:
					return 0;
				case 2:
					return this.Position2x;
				case 3:
					return this.Position3x;
				case 4:
					return this.Position4x;
				case 5:
					return this.Position5x;
				case 6:
					return this.Position6x;
				case 7:
					return this.Position7x;
				case 8:
					return this.Position8x;
				case 9:
					return this.Position9x;
				case 10:
					return this.Position10x;
				case 11:
					return this.Position11x;
				default:
					return 0;
				}
			}

			public int GetPositionZ(int no)
			{
				// Same mapping as GetPositionX for z; the result is the raw stored integer, not
				// divided by 100 and not mirrored.
				switch (no)
				{
				case 1:
					return 0;
				case 2:
					return this.Position2z;
				case 3:
					return this.Position3z;
				case 4:
					return this.Position4z;
				case 5:
					return this.Position5z;
				case 6:
					return this.Position6z;
				case 7:
					return this.Position7z;
				case 8:
					return this.Position8z;
				case 9:
					return this.Position9z;
				case 10:
					return this.Position10z;
				case 11:
					return this.Position11z;
				default:
					return 0;
				}
			}
		}
	}
}
