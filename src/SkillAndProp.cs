/*
 * Drives a ten-skill upgrade panel. At Start it reads skill ids and descriptions from
 * GameDataLoader and gives each upgrade button one click listener. A click spends coins saved
 * under the PlayerPrefs key "total coin", raises that skill's in-memory level and looks up the
 * next cost. It then refreshes the level label, description and lock masks. Per-skill state is
 * kept in parallel arrays indexed 0–9 (level, id, upgradeCoinCount), and the inspector arrays must
 * match them in order. Levels start at 0 on every load, since this class writes only the coin
 * total to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SkillAndProp : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so when several instances exist the last one to wake is the one reachable
	/// here.
	/// </summary>
	public static SkillAndProp Instance{ get; private set;}

	public Button btnSure;
	public Button[] btnSkillUpgrade;

	//解锁遮罩数组
	public Image[] LockStage1;
	public Image[] LockStage2;
	public Image[] LockStage3;
	public Image[] LockStage4;
	public Image[] LockStage5;
	public Image[] LockStage6;
	public Image[] LockStage7;
	public Image[] LockStage8;
	public Image[] LockStage9;
	public Image[] LockStage10;

	//技能图片数组
	public Image[] imgSkill1;
	public Image[] imgSkill2;
	public Image[] imgSkill3;
	public Image[] imgSkill4;
	public Image[] imgSkill5;
	public Image[] imgSkill6;
	public Image[] imgSkill7;
	public Image[] imgSkill8;
	public Image[] imgSkill9;
	public Image[] imgSkill10;

	//文本数组
	public Text[] txtSkillDes;
	public Text textCoinCount;
	public Text[] textUpgradeCoinCount;
	public Text[] textSkill;

	public GameObject panelHint;

	/// <summary>
	/// Cost of each skill's next upgrade: 1000 at first, then replaced after every upgrade by the
	/// table cost for the new level.
	/// </summary>
	private int[] upgradeCoinCount = {1000, 1000,1000, 1000,1000, 1000,1000, 1000, 1000, 1000};

	private int[] level = new int[10];//10个技能等级
	private string[] id = new string[10];//10个技能id
	/// <summary>
	/// SkillUpgrade stops at this level, so levels stay within 0..10 and the cost table is read
	/// only at indices 0..9.
	/// </summary>
	private int maxSkillLevel = 10;//满级

	void Awake(){
		Instance = this;
	}

	void Start () {
		Init ();
		InitUI ();
	}
	/// <summary>
	/// 初始化各技能技能等级、技能id、技能描述
	/// </summary> 
	private void Init(){
		// Skill i takes its id from power entry i*10 (skill 3 reads entry 30), and for i == 0 both
		// branches read entry 0. The power list therefore needs at least 91 entries.
		for (int i = 0; i < id.Length; i++) {
			   if(i == 0){
				   id[i] = GameDataLoader.Instance.skillPowerData.skillPowerList[i].id;
			   }else{
				   id[i] = GameDataLoader.Instance.skillPowerData.skillPowerList[i * 10].id;
			   }
		}
		for (int i = 0; i < txtSkillDes.Length; i++) {
			// A skill at level 0 shows its level-1 description.
			if(level[i] == 0){
				txtSkillDes[i].text = SkillDes(id[i], 1);
			}else{
				txtSkillDes[i].text = SkillDes(id[i], level[i]);
			}
		}
	}
	/// <summary>
	/// 通过技能id、技能等级查找该技能描述
	/// </summary>
	/// <returns>The des.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="level">Level.</param>
	public string SkillDes(string id, int level){
		// Returns the des of the first power whose id and level both match. A match must exist,
		// because Find yields null otherwise and reading des then throws.
		string des = GameDataLoader.Instance.skillPowerData.skillPowerList.Find(power => power.id.Equals(id) && power.level == level).des;
		return des;
	}

	public void ClickSkillUpgradeButton(int index){
		// Every call adds one more listener, so this must run only once per button. The lambda
		// captures this call's index, so each button upgrades its own skill.
		btnSkillUpgrade [index].onClick.AddListener (delegate {

			SkillUpgrade(index);
						
			// The label, description and masks refresh even when SkillUpgrade refused; in that
			// case they are rewritten with the same values.
			textSkill[index].text = "Lv." + level[index];

			if (level [index] == 0) {
				txtSkillDes [index].text = SkillDes (id [index], level [index] + 1);
			} else {
				txtSkillDes [index].text = SkillDes (id [index], level [index]);
			}

			Unlock(index);

		});
	}

	public void InitUI(){
		for (int i = 0; i < btnSkillUpgrade.Length; i++) {
			ClickSkillUpgradeButton (i);
		}

		btnSure.onClick.AddListener (delegate{
			panelHint.SetActive(false);
		});
	}
	
	/// <summary>
	/// Example: with 2500 coins, a cost of 1000 and level 0, coins drop to 1500, the level becomes
	/// 1 and the next cost is read from cost entry 0. With too few coins or at max level nothing
	/// changes and the hint panel opens, which btnSure closes.
	/// </summary>
	public void SkillUpgrade(int id){
		int totalCoin = PlayerPrefs.GetInt ("total coin");
		if (totalCoin >= upgradeCoinCount [id] && level [id] < maxSkillLevel) {
			PlayerPrefs.SetInt ("total coin", totalCoin - upgradeCoinCount [id]);
			level [id]++;
			UpgradeCoinCount (id, level [id]);
			textCoinCount.text = PlayerPrefs.GetInt ("total coin") + "";
		} else {
			panelHint.SetActive (true);
		}
	}

	//解锁技能
	public void Unlock(int id){
		// Maps a skill index to its own pair of mask and image arrays; an index outside 0–9 does
		// nothing.
		switch (id) {
			case 0:
			UnlockSkill (level [0], LockStage1, imgSkill1);
			break;
			case 1:
			UnlockSkill (level [1], LockStage2, imgSkill2);
			break;
			case 2:
			UnlockSkill (level [2], LockStage3, imgSkill3);
			break;
			case 3:
			UnlockSkill (level [3], LockStage4, imgSkill4);
			break;
			case 4:
			UnlockSkill (level [4], LockStage5, imgSkill5);
			break;
				case 5:
			UnlockSkill (level [5], LockStage6, imgSkill6);
			break;
			case 6:
			UnlockSkill (level [6], LockStage7, imgSkill7);
			break;
			case 7:
			UnlockSkill (level [7], LockStage8, imgSkill8);
			break;
			case 8:
			UnlockSkill (level [8], LockStage9, imgSkill9);
			break;
			case 9:
			UnlockSkill (level [9], LockStage10, imgSkill10);
			break;
			default:
			break;
		}
	}
	
	public void UnlockSkill(int level, Image[] LockStage, Image[] imgSkill){
		// Slots below level are unlocked and the rest locked: at level 3, slots 0–2 show the image
		// and slots from 3 on show the mask. imgSkill needs at least as many entries as LockStage.
		for (int i = 0; i < LockStage.Length; i++) {
			if(i < level){
				LockStage [i].gameObject.SetActive (false);
				imgSkill [i].gameObject.SetActive (true);
			}else{
				LockStage [i].gameObject.SetActive (true);
				imgSkill [i].gameObject.SetActive (false);
			}
		}
	}

	public void UpgradeCoinCount(int id, int level){
		// All ten cases do the same thing, and ids outside 0–9 leave cost and label untouched.
		// level is the new level, at least 1, so entry level-1 supplies the next upgrade cost.
		switch (id) {
			case 0:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level-1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 1:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 2:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 3:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 4:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 5:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 6:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 7:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 8:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;

			case 9:
			upgradeCoinCount[id] = GameDataLoader.Instance.skillUpdateCost.skillCostList [level -1].costCoin;
			textUpgradeCoinCount[id].text = upgradeCoinCount[id] + "";
			break;
			}
		}
}
