/*
 * Holds the show/hide filter flags and the sort settings for a list view, and stores them through
 * SaveData as integer bitmasks in which a set bit means hidden. The default constructor sets every
 * flag to shown and sorts by type 3 descending; the copy constructor gives the copy its own lists.
 * IsFiltered reports whether any flag is off. SaveSortData packs is_show_list into 32-bit words
 * under numbered SortSave_Club_ keys, positions and rarities into one word, and years and skills
 * into one word each, and LoadSortData reverses this by index, so every list must already have its
 * constructed length before a load.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.UIScene
{


public class SortData  
{
	/// <summary>
	/// MAX comes after NONE, so it has the value 7.
	/// </summary>
	public enum Skill
	{
		SHOOT_DIRECT = 0,
		PATH,
		DRIBBLE_TRAP,
		DEFENSE,
		KEEPER,
		SETPLAY,
		NONE, // どれにもあてはまんないスキルを持っている
		MAX
	}

	public enum Year
	{
		Y_2015 = 0,
		Y_2016,
		Y_MAX
	}

	/// <summary>
	/// Indexed by the Year values: Y_2015 (0) gives 2015 and Y_2016 (1) gives 2016, and -1 sits at
	/// the Y_MAX index.
	/// </summary>
	public static readonly List<int>	YearData = new List<int>() {
		2015,
		2016,
		-1
			
	};

	/// <summary>
	/// Indexed by the Skill values: SHOOT_DIRECT (0) gives 1, up to SETPLAY (5), which gives 6, and
	/// NONE (6) gives 0.
	/// </summary>
	public static readonly List<int>	SkillData = new List<int>() {
		1,
		2,
		3,
		4,
		5,
		6,
		0
	   };


    /// <summary>
    /// In every is_show_list_* field, true means shown. Each false flag is saved as a set bit.
    /// </summary>
    public List<bool> is_show_list;
    public List<bool> is_show_list_pos;
    public List<bool> is_show_list_rarity;
    public List<bool> is_show_list_year;
    public List<bool> is_show_list_skill;
    /// <summary>
    /// LoadSortData treats 0 as unset and replaces it with 3, the constructor default.
    /// </summary>
    public int sort_type;          // ソート対象
    public bool is_ascending;      // ソート方向

        public SortData()
        {
            // Holds 128 flags (8 rows of 16), which are saved as four 32-bit words,
            // SortSave_Club_0 to SortSave_Club_3.
            is_show_list = new List<bool>() {
            
                true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,
                true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,

                true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,
                true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,

                true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,
                true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,

                true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,
                true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true

            };
            // Four position flags, saved in bits 0-3 of SortSave_PosAndRare.
            is_show_list_pos = new List<bool>() {
                true, true, true, true
            };
            // Five rarity flags, saved in bits 4-8 of the same word as the positions.
            is_show_list_rarity = new List<bool>(){ true, true, true, true, true };
            // Holds 32 flags, one for each bit of the SortSave_Year word.
            is_show_list_year = new List<bool>() {
                true, true, true, true, true, true, true, true,
                true, true, true, true, true, true, true, true,
                true, true, true, true, true, true, true, true,
                true, true, true, true, true, true, true, true
            };
            // Holds 32 flags, one for each bit of the SortSave_Skill word.
            is_show_list_skill = new List<bool>() {
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true,
    true
    };


            sort_type = 3;
            is_ascending = false;

        }

        /// <summary>
        /// Builds new lists from the source's elements, so toggling a filter on the copy leaves the
        /// source unchanged.
        /// </summary>
        public SortData(SortData data)
        {
            is_show_list = new List<bool>(data.is_show_list);
            is_show_list_pos = new List<bool>(data.is_show_list_pos);
            is_show_list_rarity = new List<bool>(data.is_show_list_rarity);
            is_show_list_year = new List<bool>(data.is_show_list_year);
            is_show_list_skill = new List<bool>(data.is_show_list_skill);
            sort_type = data.sort_type;
            is_ascending = data.is_ascending;
        }


        /// <summary>
        /// Returns true at the first false flag in any list. Empty lists add nothing, so only
        /// all-true or empty lists give false.
        /// </summary>
        public bool IsFiltered()
        {
            for (int i = 0, Size = is_show_list.Count; i < Size; ++i)
            {
                if (is_show_list[i] == false) return true;
            }

            for (int i = 0, Size = is_show_list_pos.Count; i < Size; ++i)
            {
                if (is_show_list_pos[i] == false) return true;
            }

            for (int i = 0, Size = is_show_list_rarity.Count; i < Size; ++i)
            {
                if (is_show_list_rarity[i] == false) return true;
            }

            for (int i = 0, Size = is_show_list_year.Count; i < Size; ++i)
            {
                if (is_show_list_year[i] == false) return true;
            }

            for (int i = 0, Size = is_show_list_skill.Count; i < Size; ++i)
            {
                if (is_show_list_skill[i] == false) return true;
            }

            return false;
        }

        public void SaveSortData()
        {
            // Number of words, rounded up: 128 flags give (127)/32+1 = 4 and 129 give 5. An empty
            // list gives 0+1 = 1 word, which is saved as 0.
            int array_size = (is_show_list.Count - 1) / 32 + 1;
            int bit_mask = 0;
            for (int i = 0; i < array_size; ++i)
            {
                bit_mask = 0;
                for (int j = 0; j < 32; ++j)
                {
                    // The length check leaves the bits past the end of the list clear in the last
                    // word.
                    if ((is_show_list.Count) > (i * 32 + j) && is_show_list[i * 32 + j] == false)
                    {
                        bit_mask = bit_mask | (0x1 << (j % 32));
                    }
                }
                SaveData.SetInt(SaveData.CommonSaveDataKey, "SortSave_Club_" + i, bit_mask);
            }

            bit_mask = 0;
            // The loop bounds are fixed at 4, 5, 32 and 32, so a shorter list throws
            // ArgumentOutOfRangeException. Positions go in bits 0-3 and rarities are shifted up by
            // 4. For example, hiding position 1 and rarity 0 gives 2 + 16 = 18.
            for (int i = 0; i < 4; ++i)
            {
                if (is_show_list_pos[i] == false)
                {
                    bit_mask = bit_mask | (0x1 << (i % 32));

                }
            }

            for (int i = 0; i < 5; ++i)
            {
                if (is_show_list_rarity[i] == false)
                {
                    bit_mask = bit_mask | (0x1 << ((i + 4) % 32));

                }
            }

            SaveData.SetInt(SaveData.CommonSaveDataKey, "SortSave_PosAndRare", bit_mask);

            bit_mask = 0;
            for (int i = 0; i < 32; ++i)
            {
                if (is_show_list_year[i] == false)
                {
                    bit_mask = bit_mask | (0x1 << (i % 32));

                }
            }

            SaveData.SetInt(SaveData.CommonSaveDataKey, "SortSave_Year", bit_mask);

            bit_mask = 0;
            for (int i = 0; i < 32; ++i)
            {
                if (is_show_list_skill[i] == false)
                {
                    bit_mask = bit_mask | (0x1 << (i % 32));

                }
            }

            SaveData.SetInt(SaveData.CommonSaveDataKey, "SortSave_Skill", bit_mask);

            // sort_type is stored as it is, and is_ascending is stored as 1 or 0.
            SaveData.SetInt(SaveData.CommonSaveDataKey, "SortSave_SortType", sort_type);
            if (is_ascending == true) bit_mask = 1;
            else bit_mask = 0;

            SaveData.SetInt(SaveData.CommonSaveDataKey, "SortSave_IsAscen", bit_mask);

        }

        public void LoadSortData()
        {
            int Idx = 0;
            int bit_mask = 0;

            // Reads consecutive SortSave_Club_ words until the first missing index. Each word
            // overwrites flags Idx*32 to Idx*32+31, so is_show_list must hold 32 entries for every
            // stored word.
            while (true)
            {
                if (SaveData.HasKey(SaveData.CommonSaveDataKey, "SortSave_Club_" + Idx))
                {
                    bit_mask = SaveData.GetInt(SaveData.CommonSaveDataKey, "SortSave_Club_" + Idx, 0);
                    for (int i = 0; i < 32; ++i)
                    {
                        if ((bit_mask & (0x1 << (i % 32))) != 0)
                        {
                            is_show_list[Idx * 32 + i] = false;

                        }
                        else
                        {
                            is_show_list[Idx * 32 + i] = true;
                        }
                    }
                    ++Idx;
                }
                else 
                {
                    break;
                }
            }


            // Read with a default of 0 even when the key is missing, so with no saved word every
            // position and rarity flag becomes shown.
            bit_mask = SaveData.GetInt(SaveData.CommonSaveDataKey, "SortSave_PosAndRare", 0);
            for (int i = 0; i < 4; ++i)
            {
                if ((bit_mask & (0x1 << (i % 32))) != 0)
                {
                    is_show_list_pos[i] = false;

                }
                else
                {
                    is_show_list_pos[i] = true;
                }
            }


            for (int i = 0; i < 5; ++i)
            {
                if ((bit_mask & (0x1 << ((i + 4) % 32))) != 0)
                {
                    is_show_list_rarity[i] = false;

                }
                else
                {
                    is_show_list_rarity[i] = true;
                }
            }

            // Year and skill flags are changed only when their key exists. Otherwise their current
            // values are kept.
            if (SaveData.HasKey(SaveData.CommonSaveDataKey, "SortSave_Year"))
            {
                bit_mask = SaveData.GetInt(SaveData.CommonSaveDataKey, "SortSave_Year", 0);
                for (int i = 0; i < 32; ++i)
                {
                    if ((bit_mask & (0x1 << (i % 32))) != 0)
                    {
                        is_show_list_year[i] = false;

                    }
                    else
                    {
                        is_show_list_year[i] = true;
                    }
                }
            }

            if (SaveData.HasKey(SaveData.CommonSaveDataKey, "SortSave_Skill"))
            {
                bit_mask = SaveData.GetInt(SaveData.CommonSaveDataKey, "SortSave_Skill", 0);
                for (int i = 0; i < 32; ++i)
                {
                    if ((bit_mask & (0x1 << (i % 32))) != 0)
                    {
                        is_show_list_skill[i] = false;

                    }
                    else
                    {
                        is_show_list_skill[i] = true;
                    }
                }
            }

            // A stored 0, or the 0 returned for a missing key, becomes the default type 3.
            sort_type = SaveData.GetInt(SaveData.CommonSaveDataKey, "SortSave_SortType", 0);
            if (sort_type == 0)
                sort_type = 3;

            // Only an exact 1 means ascending; any other value, including a missing key, means
            // descending.
            bit_mask = SaveData.GetInt(SaveData.CommonSaveDataKey, "SortSave_IsAscen", 0);
            if (bit_mask == 1)
                is_ascending = true;
            else
                is_ascending = false;


        }


    }

}
