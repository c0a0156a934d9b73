/*
 * Extends a user card equipment record with four equipment slots, numbered 1 to 4. Each slot holds
 * a list of action skill records, a skill level and an equipped card ID. These are plain public
 * fields, so nothing ties a slot's list to its card ID, and Apply only runs the base Apply.
 */
using System;
using System.Collections.Generic;

namespace Soccer.Common{

public class UserCardEquipmentModel : UserCardEquipmentModelAbstract
{
	public Param result;

	public override void Apply()
	{
		base.Apply();
	}

	[Serializable]
	public new class Param : UserCardEquipmentModelAbstract.Param
	{
		public List<ActionSkillModelAbstract.Param> actionSkills1; 
		public int actionSkillLevel1;
		public int equipCardId1;

		public List<ActionSkillModelAbstract.Param> actionSkills2; 
		public int actionSkillLevel2;
		public int equipCardId2;

		public List<ActionSkillModelAbstract.Param> actionSkills3;
		public int actionSkillLevel3;
		public int equipCardId3;

		public List<ActionSkillModelAbstract.Param> actionSkills4; 
		public int actionSkillLevel4;
		public int equipCardId4;
	}
}
}
