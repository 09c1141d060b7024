/*
 * Drives the hero selection screen: three heroes, each with a level and one of three figures, are
 * kept in a small cache, shown on screen, saved to PlayerPrefs and changed through server
 * requests. Button handlers set up in InitUI pick a hero, or ask the server to change the figure
 * or raise the level. Each success callback updates the cache and calls SaveAll2Local, which
 * writes PlayerPrefs and then redraws the screen through RefreshView. Power and upgrade cost rows
 * come from the GameDataLoader tables, and CacheHero looks them up again whenever the level or
 * figure changes. The coin total is read from and written to the "total coin" key.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

using JsonData;

public class CharacterSelect2 : MonoBehaviour
{
    private List<Hero> mDataHeroList;
    /// <summary>
    /// Static so the nested CacheHero can search it in NotifyDataSetChanged without a reference to
    /// this component; it is set in Start, so any lookup needs Start to have run first.
    /// </summary>
    private static List<HeroPower> mDataHeroPowerList;
    private static List<HeroCost> mDataHeroCostList;

    /// <summary>
    /// One slot per hero: slots 0, 1 and 2 pair with hero ids 101, 102 and 103 in SelectHeroBadge
    /// and RefreshView, and with the PlayerPrefs keys ending in 1, 2 and 3.
    /// </summary>
    private CacheHero[] cacheHeroArray = new CacheHero[3];
    /// <summary>
    /// The slot that every handler and view method works on; it points into cacheHeroArray, so
    /// changes made through it are kept in that slot.
    /// </summary>
    private CacheHero currentHero;

    [Header("UI")]
    public GameObject panelMain;
    public GameObject panelCharacterSelect;

    // character
    public Button btnCharacter1;
    public Button btnCharacter2;
    public Button btnCharacter3;
    public Button btnCharacterFigure1;
    public Button btnCharacterFigure2;
    public Button btnCharacterFigure3;
    public Image[] imgHeroPortrait;
    public Sprite[] spHeroPortrait1;
    public Sprite[] spHeroPortrait2;
    public Sprite[] spHeroPortrait3;
    public Image[] LockFigure;
    public Image imgHeroPower;
    public Sprite[] spHeroPower;
    public Image[] imgHeroChosenHL;
    public Image[] imgStateChosenHL;
    public Text textCharacterDes;
    public Text textCharacterName;
    public Text textCharacterPowerDes;
    public Text textCharacterLevel;
    public Text textCoinCount;

    // upgrade
    public Text textUpgradeCoinCount;
    public Button btnUpgrade;
    public Button btnBack;
    public ParticleSystem LevelupPTC;
    public RuntimeAnimatorController[] AnimatorController;
    public Animator showingACGameobject;
    public Button btnCharacter2Store;
    public GameObject panelCoinStore;

    /// <summary>
    /// The sound helpers check this for null before each play, so screens without the audio manager
    /// stay silent.
    /// </summary>
    private AudioManagerS _AM;

    private void Start()
    {
        _AM = GameObject.Find("AudioManager").GetComponent<AudioManagerS>();
        mDataHeroList = GameDataLoader.Instance.heroData.heroList;
        mDataHeroPowerList = GameDataLoader.Instance.heroPowerData.heroPowerList;
        mDataHeroCostList = GameDataLoader.Instance.heroUpdatecost.heroCostList;
        
        InitUI();
        // isBack is false here, so no earlier preview is destroyed before the first one is
        // spawned.
        InstantiateCharacter(true, false);
    }

    /// <summary>
    /// Rebuilds the three cache slots from PlayerPrefs, using hero 101, level 1 and figure 1 for
    /// any key that was never set. Slot i takes mDataHeroList[i], so the hero table must list at
    /// least three heroes in the order 101, 102, 103.
    /// </summary>
    private void ReadLocalData()
    {
        // 当前角色
        string id = PlayerPrefs.GetString("CharacterSelected", "101");

        // 角色等级，形態
        int[] levels = new int[]{
            PlayerPrefs.GetInt("CharacterLevel1", 1),
            PlayerPrefs.GetInt("CharacterLevel2", 1),
            PlayerPrefs.GetInt("CharacterLevel3", 1)
        };
        int[] figures = new int[]{
            PlayerPrefs.GetInt("CharacterFigure1", 1),
            PlayerPrefs.GetInt("CharacterFigure2", 1),
            PlayerPrefs.GetInt("CharacterFigure3", 1)
        };

        for (int i = 0; i < cacheHeroArray.Length; i++)
        {
            cacheHeroArray[i] = new CacheHero();
            cacheHeroArray[i].hero = mDataHeroList[i];
            cacheHeroArray[i].level = levels[i];
            cacheHeroArray[i].figure = figures[i];
            // Fills in power and cost for the stored level before anything is drawn.
            cacheHeroArray[i].NotifyDataSetChanged();
        }

        // Must come before the next line, because this call is what sets currentHero; it also
        // saves and redraws. An id outside 101 to 103 leaves currentHero unchanged.
        SelectHeroBadge(id);
        // Re-applying the stored figure runs the table lookup again on the selected slot.
        currentHero.ChangeFigure(currentHero.figure);
    }

    private void InitUI()
    {
        btnCharacter1.onClick.AddListener(() =>
        {
            SelectHeroBadge(cacheHeroArray[0].hero.id);
            PressButtonSFX();
        });
        btnCharacter2.onClick.AddListener(() =>
        {
            SelectHeroBadge(cacheHeroArray[1].hero.id);
            PressButtonSFX();
        });
        btnCharacter3.onClick.AddListener(() =>
        {
            SelectHeroBadge(cacheHeroArray[2].hero.id);
            PressButtonSFX();
        });

        btnCharacterFigure1.onClick.AddListener(() =>
        {
            SetPetFigure(1);
            PressButtonSFX();
        });
        btnCharacterFigure2.onClick.AddListener(() =>
        {
            SetPetFigure(2);
            PressButtonSFX();
        });
        btnCharacterFigure3.onClick.AddListener(() =>
        {
            SetPetFigure(3);
            PressButtonSFX();
        });

        btnUpgrade.onClick.AddListener(() =>
        {
            PressButtonSFX();
            // The player needs strictly more coins than the cost: with 500 coins and a cost of
            // 500, the dialog is shown instead. No coins are taken here; they are taken only after
            // the server confirms, in OnUpgradePetLevelResponse.
            if (PlayerPrefs.GetInt("total coin") > currentHero.cost.cost){
                UpgradePetLevel();
            }else{
                Utils.ShowDialog("E币不足！", null);
                if (_AM != null)
                {
                    _AM.PlaySFX("LevelupFailSFX", 1f);
                }
            }
        });

        btnBack.onClick.AddListener(() =>
        {
            panelMain.SetActive(true);
            panelCharacterSelect.SetActive(false);
            PressButtonSFX();

            // isBack is true, so the preview spawned earlier is destroyed before a new one is
            // made, and only the new one remains.
            InstantiateCharacter(true, true);
        });

        btnCharacter2Store.onClick.AddListener(() =>
        {
            panelCoinStore.SetActive(true);
        });
    }

    /// <summary>
    /// Writes the selected id and each slot's level and figure under their numbered keys, then
    /// redraws, so every state change in this class ends with both a save and a full refresh.
    /// </summary>
    private void SaveAll2Local()
    {
        PlayerPrefs.SetString("CharacterSelected", currentHero.hero.id);
        for (int i = 0; i < cacheHeroArray.Length; i++)
        {
            switch (i)
            {
                case 0:
                    PlayerPrefs.SetInt("CharacterLevel1", cacheHeroArray[i].level);
                    PlayerPrefs.SetInt("CharacterFigure1", cacheHeroArray[i].figure);
                    break;
                case 1:
                    PlayerPrefs.SetInt("CharacterLevel2", cacheHeroArray[i].level);
                    PlayerPrefs.SetInt("CharacterFigure2", cacheHeroArray[i].figure);
                    break;
                case 2:
                    PlayerPrefs.SetInt("CharacterLevel3", cacheHeroArray[i].level);
                    PlayerPrefs.SetInt("CharacterFigure3", cacheHeroArray[i].figure);
                    break;
            }
        }

        RefreshView();
    }

    private void RefreshView()
    {
        print("RefreshUI ()");

        // The hero id picks the portrait set, the power sprite and which hero badge is lit; for
        // example, 102 uses spHeroPortrait2 and spHeroPower[1] and lights badge 2. Each portrait
        // sprite array must be at least as long as imgHeroPortrait.
        switch (currentHero.hero.id)
        {
            case "101":
                for (int i = 0; i < imgHeroPortrait.Length; i++)
                {
                    imgHeroPortrait[i].sprite = spHeroPortrait1[i];
                }
                imgHeroPower.sprite = spHeroPower[0];
                HighLightChosen(imgHeroChosenHL, 1);
                break;
            case "102":
                for (int i = 0; i < imgHeroPortrait.Length; i++)
                {
                    imgHeroPortrait[i].sprite = spHeroPortrait2[i];
                }
                imgHeroPower.sprite = spHeroPower[1];
                HighLightChosen(imgHeroChosenHL, 2);
                break;
            case "103":
                for (int i = 0; i < imgHeroPortrait.Length; i++)
                {
                    imgHeroPortrait[i].sprite = spHeroPortrait3[i];
                }
                imgHeroPower.sprite = spHeroPower[2];
                HighLightChosen(imgHeroChosenHL, 3);
                break;
        }

        //根据角色心悟点解锁宠物形态
        UnlockCharacterFigure(currentHero.level);
        // Figures 1 to 3 light the matching figure marker; any other value leaves the markers as
        // they were.
        switch (currentHero.figure)
        {
            case 1:
                HighLightChosen(imgStateChosenHL, 1);
                break;
            case 2:
                HighLightChosen(imgStateChosenHL, 2);
                break;
            case 3:
                HighLightChosen(imgStateChosenHL, 3);
                break;
            default:
                break;
        }

        textCharacterDes.text = currentHero.hero.story;
        // power and cost hold whatever NotifyDataSetChanged found for the current level; List.Find
        // gives null when no row matches.
        textCharacterPowerDes.text = currentHero.power.heroPowerDes;
        textCharacterLevel.text = currentHero.level.ToString();
        textCharacterName.text = currentHero.hero.nickName;
        ChangeCharacter();

        textUpgradeCoinCount.text = currentHero.cost.cost.ToString();
        // Shows the stored coin total, or 0 when the key has never been set.
        textCoinCount.text = PlayerPrefs.GetInt("total coin").ToString();
    }

    /// <summary>
    /// Maps an id to its cache slot and makes that slot current, then saves and redraws.
    /// </summary>
    private void SelectHeroBadge(string id)
    {
        switch (id)
        {
            case "101":
                currentHero = cacheHeroArray[0];
                break;
            case "102":
                currentHero = cacheHeroArray[1];
                break;
            case "103":
                currentHero = cacheHeroArray[2];
                break;
        }

        SaveAll2Local();
    }

    //根据角色心悟点解锁宠物形态
	public void UnlockCharacterFigure(int level)
	{
		if(level>=1 && level<20)
		{
			LockFigure[0].gameObject.SetActive(true);
			LockFigure[1].gameObject.SetActive(true);
		}
		else if(level>=20 && level<40)
		{
			LockFigure[0].gameObject.SetActive(false);
			LockFigure[1].gameObject.SetActive(true);
		}
		else if(level>=40)
		{
			LockFigure[0].gameObject.SetActive(false);
			LockFigure[1].gameObject.SetActive(false);
		}
	}
	
	// highlight the chosen one
	public void HighLightChosen(Image[] gm, int i)
	{
		switch (i)
		{
			case 1:
				gm[0].GetComponent<Image>().enabled = true;
				gm[1].GetComponent<Image>().enabled = false;
				gm[2].GetComponent<Image>().enabled = false;
				break;
			case 2:
				gm[1].GetComponent<Image>().enabled = true;
				gm[0].GetComponent<Image>().enabled = false;
				gm[2].GetComponent<Image>().enabled = false;
				break;
			case 3:
				gm[2].GetComponent<Image>().enabled = true;
				gm[1].GetComponent<Image>().enabled = false;
				gm[0].GetComponent<Image>().enabled = false;
				break;
			default:
				break;
		}
	}

    /// <summary>
    /// Puts the animator controller for the current hero and figure on the preview. The index works
    /// out as hero slot times three plus figure minus one, so hero 102 with figure 3 picks 1*3+2 =
    /// 5. The array needs nine entries, and a figure outside 1 to 3 keeps the current controller.
    /// </summary>
    private void ChangeCharacter()
    {
        switch (currentHero.hero.id)
        {
            case "101":
                switch (currentHero.figure)
                {
                    case 1 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[0];
                        break;
                    case 2 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[1];
                        break;
                    case 3 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[2];
                        break;
                }
                break;
            case "102":
                switch (currentHero.figure)
                {
                    case 1 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[3];
                        break;
                    case 2 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[4];
                        break;
                    case 3 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[5];
                        break;
                }
                break;
            case "103":
                switch (currentHero.figure)
                {
                    case 1 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[6];
                        break;
                    case 2 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[7];
                        break;
                    case 3 :
                        showingACGameobject.runtimeAnimatorController = AnimatorController[8];
                        break;
                }
                break;
        }
    }

    private void PressButtonSFX(){
        if (_AM != null)
        {
            _AM.PlaySFX("ButtonSFX", 1f);
        }
    }
    /// <summary>
    /// The spawned preview root, kept so that a later call with isBack true can destroy it.
    /// </summary>
    GameObject go;
    public void InstantiateCharacter(bool isReload, bool isBack)
    {
        if (isBack == true)
            Destroy(go);
        // Both prefabs come from the CharacterHolder on this same object; the root is placed at a
        // fixed world position.
        go = Instantiate(gameObject.GetComponent<CharacterHolder>().mBasicPrefab, new Vector3(6f, 2.06f, -0.72f), Quaternion.identity) as GameObject;
        // Passing false keeps the hero's local transform values, so the hero sits relative to the
        // new root rather than keeping its world pose.
        Transform HeroRole = Instantiate(gameObject.GetComponent<CharacterHolder>().GetHero(isReload), go.transform, false) as Transform;
    }

    // -------------------------------- 网络相关 --------------------------------
    private void SetPetFigure(int figure)
    {
        // Sends the current hero's numeric id and the wanted figure with the stored session. The
        // figure is also passed as the callback state, so the response applies the same value.
        RequestParam param = new RequestParam();
        param.pet_id = int.Parse(currentHero.hero.id);
        param.figure = figure;

        RequestSetPetFigure request = new RequestSetPetFigure(PlayerPrefs.GetString("local session"), param);
        Network.Instance.Request(request, OnSetPetFigureResponse, figure);
    }

    private void OnSetPetFigureResponse(string data, int code, object obj)
    {
        // Any non-zero code drops the change and leaves the cache and PlayerPrefs as they were.
        if (code != 0) return;

		// obj is the figure given in SetPetFigure, boxed as an int, so the cast holds.
		currentHero.ChangeFigure((int)obj);

        SaveAll2Local();
    }
    
    private void UpgradePetLevel()
    {
        // No callback state is passed, because the response acts on currentHero as it is when the
        // reply arrives.
        RequestParam param = new RequestParam();
        param.pet_id = int.Parse(currentHero.hero.id);

        RequestUpgradePetLevel request = new RequestUpgradePetLevel(PlayerPrefs.GetString("local session"), param);
        Network.Instance.Request(request, OnUpgradePetLevelResponse, null);
    }

    private void OnUpgradePetLevelResponse(string data, int code, object obj)
    {
        if(code == 0){
            // The coins are spent only once the server has raised the level.
            AddCoin(-currentHero.cost.cost);
            // The cost is read before UpgradeLevel, because UpgradeLevel looks up the cost for the
            // new level; swapping these two lines would charge the next level's price.
            currentHero.UpgradeLevel();
            SaveAll2Local();

            LevelupPTC.Play();
            if (_AM != null)
            {
                _AM.PlaySFX("LevelupSFX", 1f);
            }
        }
    }

    /// <summary>
    /// Asks the server to add value coins, which is negative to spend; the local total changes only
    /// when the server answers with code 0.
    /// </summary>
    private void AddCoin(int value)
    {
        RequestParam param = new RequestParam();
        param.value = value;

        RequestAddCoin request = new RequestAddCoin(PlayerPrefs.GetString("local session"), param);
        Network.Instance.Request(request, OnAddCoinResponse, value);
    }

    private void OnAddCoinResponse(string data, int code, object obj)
    {
        if (code == 0)
        {
            // obj is the value that was sent, so with 1200 coins and a value of -300 the stored
            // total becomes 900. The save that follows also redraws the coin text.
            PlayerPrefs.SetInt("total coin", PlayerPrefs.GetInt("total coin") + (int)obj);
            SaveAll2Local();
        }
    }

    /// <summary>
    /// Holds one hero's table row, its current level and figure, and the power and cost rows that
    /// match them. UpgradeLevel and ChangeFigure each refresh those rows after changing their
    /// field.
    /// </summary>
    internal class CacheHero
    {
        public Hero hero;
        public HeroPower power;
        public HeroCost cost;
        public int level;
        public int figure;

        public void UpgradeLevel()
        {
            level++;
            NotifyDataSetChanged();
        }

        public void ChangeFigure(int index)
        {
            figure = index;
            NotifyDataSetChanged();
        }

        public void NotifyDataSetChanged()
        {
            // Power is matched on both hero id and level, but cost on level alone, so all heroes
            // share one cost table; Find returns the first match.
            power = mDataHeroPowerList.Find(heroPower => { return heroPower.heroId.Equals(hero.id) && heroPower.heroLevel == level; });
            cost = mDataHeroCostList.Find(heroCost => { return heroCost.level == level; });
        }
    };
}
