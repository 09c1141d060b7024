/*
 * Plain data holders for skills, per-level skill powers and per-level upgrade costs, with public
 * fields filled from data. Each list starts empty, so a new container never holds a null list.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace JsonData{
	public class SkillData {
		public List<Skill> skillDataList = new List<Skill>();
	}

	public class Skill {

		public string id;
		public string name;
		public string icon;
	}

	public class SkillPowerData {
		public List<SkillPower> skillPowerList = new List<SkillPower>();
	}

	public class SkillPower {
		public string id;
		public int level;
		public string name;
		public string des;
		public float duration;
		public float number;
		public float value;
	}

	public class SkillUpdateCost{
		public List<SkillCost> skillCostList = new List<SkillCost>();
	}

	public class SkillCost{
		public int level;
		public int costCoin;
		public int costCrystal;
	}
}
