namespace Soccer.Common
{
    using System;




	[Serializable]
	public class ActionSkillOmenEffectModel : ActionSkillOmenEffectModelAbstract
	{
		public Param result;

		[Serializable]
		public new class Param : ActionSkillOmenEffectModelAbstract.Param
		{
			/// <summary>
			/// Effect slots are indices 0 to EffectTypeNum minus 1; the getters below handle
			/// exactly these.
			/// </summary>
			public const int EffectTypeNum = 3;
			public const int ScriptAttachNone = 0;
			public const int ScriptAttachUnscaledTimeParticle = 1;

			public string GetEffectName(int index)
			{
				switch (index)
				{
					case 0:
						return EffectName0;
					case 1:
						return EffectName1;
					case 2:
						return EffectName2;
					default:
						// Out-of-range index gives null, so callers can treat it as no effect.
						return null;
				}
			}

			public int GetScriptAttachId(int index)
			{
				switch (index)
				{
					case 0:
						return ScriptAttachId0;
					case 1:
						return ScriptAttachId1;
					case 2:
						return ScriptAttachId2;
					default:
						// Out-of-range index gives 0, the same as ScriptAttachNone.
						return 0;
				}
			}

            /// <summary>
            /// Determines whether this instance is match the specified categoryId rarity.
            /// </summary>
            /// <returns><c>true</c> if this instance is match the specified categoryId rarity; otherwise, <c>false</c>.</returns>
            public bool IsMatch(int categoryId, int rarity)
            {
                // Both the category and the rarity must be equal.
                return categoryId == OmenEffectCategoryId && rarity == CardRarity;
            }
		}
	}
}
