using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen controller for the five heroes. Slot index 0..4 maps to hero ids "101".."105", to
/// PlayerPrefs keys with suffix 1..5, and to the five per-hero array sets below.
/// </summary>
public class CharacterSelect : MonoBehaviour
{
    public static CharacterSelect Instance { get; private set; }

    private AudioManagerS _AM;

    public Button btnCoin;
    public Button btnDiamond;
    public Button btnUpgrade;

    public Toggle toggleCharacterSelect;
    public Toggle toggleSkillAndProp;

    public Button btnCharacter1;
    public Button btnCharacter2;
    public Button btnCharacter3;
    public Button btnCharacter4;
    public Button btnCharacter5;

    public Button btnBack;

    public Button btnStage1, btnStage2, btnStage3;
    public Button btnSure;

    public Text textCharacterDes;
    public Text textCharacterName;
    public Text textUpgradeCoinCount;
    public Text textCharacterSkillDes;
    public Text textCharacterLevel;
    public Text textCoinCount;
    public Text textCrystalCount;

    public Text[] textBadgeNames;


    public GameObject objCharacterSelect;
    public GameObject objStageSelect;

    public Sprite[] imgSelectCharacter;
    public Sprite[] imgSelectSkill;
    public Sprite[] imageStageSprite1 = new Sprite[3];
    public Sprite[] imageStageSprite2 = new Sprite[3];
    public Sprite[] imageStageSprite3 = new Sprite[3];
    public Sprite[] imageStageSprite4 = new Sprite[3];
    public Sprite[] imageStageSprite5 = new Sprite[3];

    public Image imageCharacter;
    public Image imageCharacterSkill;
    public Image[] LockStage;

    public Sprite[] imageCharacterSkills;

    public RuntimeAnimatorController[] controllerCharacters;
    public RuntimeAnimatorController[] stageControllerCharacters1;
    public RuntimeAnimatorController[] stageControllerCharacters2;
    public RuntimeAnimatorController[] stageControllerCharacters3;
    public RuntimeAnimatorController[] stageControllerCharacters4;
    public RuntimeAnimatorController[] stageControllerCharacters5;

    public ParticleSystem fxCharacterUpgrade;

    public GameObject panelMain;
    public GameObject panelCharacterSelect;
    public GameObject panelSkillAndProp;
    public GameObject panelHint;

    public int characterID;

    public int diamondCount;

    private int upgradeCoinCount = 140;

    public string heroID = "101";
    public int[] level = new int[5];
    private string[] id = new string[5];
    public int characterStages = 1;
    /// <summary>
    /// Stages are 1-based (1..3). Animator arrays and stage sprites are 0-based, so every call into
    /// ChangeCharacterStage passes currentStage - 1. For example, stage 2 uses
    /// stageControllerCharacters?[1].
    /// </summary>
    public int[] currentStage = { 1, 1, 1, 1, 1 };

    public CharacterStage[] characterStage = new CharacterStage[5];

    GameObject go;
    private int maxLevel = 60;

    /// <summary>
    /// Instance is overwritten by each new Awake, so the most recent screen wins. A scene object
    /// named exactly "AudioManager" carrying AudioManagerS must exist, or GetComponent is called on
    /// null.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        _AM = GameObject.Find("AudioManager").GetComponent<AudioManagerS>();
    }
    private void Start()
    {
        Init();
        InitUI();
    }
    public void Init()
    {
        if (PlayerPrefs.HasKey("total coin"))
        {
        }
        if (PlayerPrefs.HasKey("total crystal"))
        {
        }
        if (PlayerPrefs.HasKey("CharacterFigure1"))
        {
            currentStage[0] = PlayerPrefs.GetInt("CharacterFigure1");
        }
        if (PlayerPrefs.HasKey("CharacterFigure2"))
        {
            currentStage[1] = PlayerPrefs.GetInt("CharacterFigure2");
        }
        if (PlayerPrefs.HasKey("CharacterFigure3"))
        {
            currentStage[2] = PlayerPrefs.GetInt("CharacterFigure3");
        }
        if (PlayerPrefs.HasKey("CharacterFigure4"))
        {
            currentStage[3] = PlayerPrefs.GetInt("CharacterFigure4");
        }
        if (PlayerPrefs.HasKey("CharacterFigure5"))
        {
            currentStage[4] = PlayerPrefs.GetInt("CharacterFigure5");
        }

        level[0] = PlayerPrefs.GetInt("CharacterLevel1", 1);
        level[1] = PlayerPrefs.GetInt("CharacterLevel2", 1);
        level[2] = PlayerPrefs.GetInt("CharacterLevel3", 1);
        level[3] = PlayerPrefs.GetInt("CharacterLevel4", 1);
        level[4] = PlayerPrefs.GetInt("CharacterLevel5", 1);

        // Takes the ids of the first five heroList entries, so the hero data must list at least
        // five heroes, in slot order.
        for (int i = 0; i < id.Length; i++)
        {
            id[i] = GameDataLoader.Instance.heroData.heroList[i].id;
        }

        // Only the saved selection restores a hero here. Without the key the screen keeps its
        // inspector defaults until a hero button is pressed.
        if (PlayerPrefs.HasKey("CharacterSelected"))
        {
            string str_1 = PlayerPrefs.GetString("CharacterSelected");
            switch (str_1)
            {
                case "101":
                    SelectCharacters(0);
                    level[0] = PlayerPrefs.GetInt("CharacterLevel1");
                    currentStage[0] = PlayerPrefs.GetInt("CharacterFigure1", 1);
                    UpgradeCoinCount(level[0]);
                    ChangeHeroStage(currentStage[0]);

                    // The stage controller is applied after SelectCharacters, because
                    // SelectCharacters resets the animator to the base controller. Reversing the
                    // two calls would show the base look instead of the saved stage.
                    ChangeCharacterStage(0, currentStage[0] - 1);
                    textCharacterLevel.text = level[0].ToString();
                    UnlockCharacterStage(0);
                    break;
                case "102":
                    SelectCharacters(1);
                    level[1] = PlayerPrefs.GetInt("CharacterLevel2");
                    UpgradeCoinCount(level[1]);
                    currentStage[1] = PlayerPrefs.GetInt("CharacterFigure2", 1);
                    ChangeHeroStage(currentStage[1]);

                    ChangeCharacterStage(1, currentStage[1] - 1);
                    textCharacterLevel.text = level[1].ToString();
                    UnlockCharacterStage(1);
                    break;
                case "103":
                    SelectCharacters(2);
                    level[2] = PlayerPrefs.GetInt("CharacterLevel3");
                    UpgradeCoinCount(level[2]);
                    currentStage[2] = PlayerPrefs.GetInt("CharacterFigure3", 1);
                    ChangeHeroStage(currentStage[2]);


                    ChangeCharacterStage(2, currentStage[2] - 1);
                    textCharacterLevel.text = level[2].ToString();
                    UnlockCharacterStage(2);
                    break;
                case "104":
                    SelectCharacters(3);
                    level[3] = PlayerPrefs.GetInt("CharacterLevel4");
                    UpgradeCoinCount(level[3]);
                    currentStage[3] = PlayerPrefs.GetInt("CharacterFigure4", 1);
                    ChangeHeroStage(currentStage[3]);

                    ChangeCharacterStage(3, currentStage[3] - 1);
                    textCharacterLevel.text = level[3].ToString();
                    UnlockCharacterStage(3);
                    break;
                case "105":
                    SelectCharacters(4);
                    level[4] = PlayerPrefs.GetInt("CharacterLevel5");
                    UpgradeCoinCount(level[4]);
                    currentStage[4] = PlayerPrefs.GetInt("CharacterFigure5", 1);
                    ChangeHeroStage(currentStage[4]);

                    ChangeCharacterStage(4, currentStage[4] - 1);
                    textCharacterLevel.text = level[4].ToString();
                    UnlockCharacterStage(4);
                    break;
                // An empty saved selection is treated like "101".
                case "":
                    SelectCharacters(0);
                    level[0] = PlayerPrefs.GetInt("CharacterLevel1");
                    UpgradeCoinCount(level[0]);
                    currentStage[0] = PlayerPrefs.GetInt("CharacterFigure1", 1);
                    ChangeHeroStage(currentStage[0]);

                    ChangeCharacterStage(0, currentStage[0] - 1);
                    textCharacterLevel.text = level[0].ToString();
                    UnlockCharacterStage(0);
                    break;
            }
        }

        // Shows the story of the hero in characterID, so it matches the name and skill text.
        textCharacterDes.text = InitCharacterDes(characterID);
        // characterID here is the slot set by SelectCharacters during the restore above, or its
        // inspector value when nothing was restored.
        textCharacterSkillDes.text = GetCharacterSkillDes(id[characterID], level[characterID]);
        textUpgradeCoinCount.text = upgradeCoinCount + "";

        for (int i = 0; i < textBadgeNames.Length; i++)
        {
            textBadgeNames[i].text = InitBadgeName(i);
        }
        InstantiateCharacter(true, false);
    }
    /// <summary>
    /// Stage values other than 1..3 leave the marker unchanged.
    /// </summary>
    public void ChangeHeroStage(int characterStage)
    {
        switch (characterStage)
        {
            case 1:
                SelectStage(btnStage1);
                break;
            case 2:
                SelectStage(btnStage2);
                break;
            case 3:
                SelectStage(btnStage3);
                break;
        }
    }
    /// <summary>
    /// Moves the stage marker only to a stage the level has opened: below 20 always stage 1, 20..39
    /// stage 1 or 2, 40 and up stage 1..3. A requested stage above the unlocked range leaves the
    /// marker where it was.
    /// </summary>
    public void InCharacterPanelSelectStage(int stage, int level)
    {
        if (level >= 1 && level < 20)
        {
            SelectStage(btnStage1);
        }

        if (level >= 20 && level < 40)
        {
            if (stage == 1)
            {
                SelectStage(btnStage1);
            }
            if (stage == 2)
            {
                SelectStage(btnStage2);
            }

        }

        if (level >= 40)
        {
            if (stage == 1)
            {
                SelectStage(btnStage1);
            }
            if (stage == 2)
            {
                SelectStage(btnStage2);
            }
            if (stage == 3)
            {
                SelectStage(btnStage3);
            }

        }

    }
    /// <summary>
    /// Find returns the first row matching both hero id and level. The data must hold a row for
    /// every id and level a hero can reach, or .heroPowerDes is read from a missing match.
    /// </summary>
    private string GetCharacterSkillDes(string id, int level)
    {
        return GameDataLoader.Instance.heroPowerData.heroPowerList.Find(heroPower => heroPower.heroId.Equals(id) && heroPower.heroLevel == level).heroPowerDes;
    }
    public string InitBadgeName(int id)
    {
        return GameDataLoader.Instance.heroData.heroList[id].badgeName;
    }
    public string InitCharacterName(int id)
    {
        return GameDataLoader.Instance.heroData.heroList[id].nickName;
    }
    public string InitCharacterDes(int id)
    {
        return GameDataLoader.Instance.heroData.heroList[id].story;
    }
    public void ChangeCharacterSkill(int id)
    {
        imageCharacterSkill.sprite = imageCharacterSkills[id];
    }
    /// <summary>
    /// The sound is skipped when no audio manager was found.
    /// </summary>
    private void PressButtonSFX()
    {
        if (_AM != null)
            _AM.PlaySFX("ButtonSFX", 1f);
    }
    public void InitUI()
    {
        // Sound plays only on switching to the character panel, not on leaving it.
        toggleCharacterSelect.onValueChanged.AddListener((bool select) =>
        {
            if (select)
            {
                panelCharacterSelect.SetActive(true);
                panelSkillAndProp.SetActive(false);
                PressButtonSFX();

            }
            else
            {
                panelCharacterSelect.SetActive(false);
                panelSkillAndProp.SetActive(true);
            }
        });

        // Skill text, level text and locks are refreshed after the upgrade so a new level can open
        // a stage immediately.
        btnUpgrade.onClick.AddListener(() =>
       {
           PressButtonSFX();
           CharacterUpgrade(characterID);
           textCharacterSkillDes.text = GetCharacterSkillDes(id[characterID], level[characterID]);
           textCharacterLevel.text = level[characterID] + "";
           UnlockCharacterStage(characterID);
       });

        btnStage1.onClick.AddListener(() =>
        {
            PressButtonSFX();
            characterStages = 1;
            currentStage[characterID] = 1;
            ChangeCharacterStage(characterID, 0);
            SelectStage(btnStage1);
        });
        btnStage2.onClick.AddListener(() =>
        {
            PressButtonSFX();
            // A locked stage click only plays the sound. Level 20 is the same threshold
            // UnlockCharacterStage uses for the stage 2 overlay, so the two must change together.
            if (level[characterID] >= 20)
            {
                characterStages = 2;
                currentStage[characterID] = 2;
                ChangeCharacterStage(characterID, 1);
                SelectStage(btnStage2);
            }

        });
        btnStage3.onClick.AddListener(() =>
        {
            PressButtonSFX();
            // Level 40 matches the stage 3 overlay threshold in UnlockCharacterStage.
            if (level[characterID] >= 40)
            {
                characterStages = 3;
                currentStage[characterID] = 3;
                ChangeCharacterStage(characterID, 2);
                SelectStage(btnStage3);
            }
        });

        btnSure.onClick.AddListener(() =>
        {
            PressButtonSFX();
            panelHint.SetActive(false);
        });

        btnCharacter1.onClick.AddListener(() =>
        {
            PressButtonSFX();
            SelectCharacters(0);
            InCharacterPanelSelectStage(currentStage[0], level[0]);

            // The preview follows the in-memory currentStage, which the stage buttons set and Back saves.
            if (PlayerPrefs.HasKey("CharacterFigure1"))
            {
                ChangeCharacterStage(0, currentStage[0] - 1);
            }
            else
            {
                ChangeCharacterStage(0, currentStage[0] - 1);
            }

            UnlockCharacterStage(0);
            UpgradeCoinCount(level[0]);
        });
        btnCharacter2.onClick.AddListener(() =>
        {
            PressButtonSFX();
            SelectCharacters(1);
            InCharacterPanelSelectStage(currentStage[1], level[1]);

            if (PlayerPrefs.HasKey("CharacterFigure2"))
            {
                ChangeCharacterStage(1, currentStage[1] - 1);
            }
            else
            {
                ChangeCharacterStage(1, currentStage[1] - 1);
            }

            UnlockCharacterStage(1);
            UpgradeCoinCount(level[1]);
        });
        btnCharacter3.onClick.AddListener(() =>
        {
            PressButtonSFX();
            SelectCharacters(2);
            InCharacterPanelSelectStage(currentStage[2], level[2]);

            if (PlayerPrefs.HasKey("CharacterFigure3"))
            {
                ChangeCharacterStage(2, currentStage[2] - 1);
            }
            else
            {
                ChangeCharacterStage(2, currentStage[2] - 1);
            }

            UnlockCharacterStage(2);
            UpgradeCoinCount(level[2]);
        });
        btnCharacter4.onClick.AddListener(() =>
        {
            PressButtonSFX();
            SelectCharacters(3);
            InCharacterPanelSelectStage(currentStage[3], level[3]);

            if (PlayerPrefs.HasKey("CharacterFigure4"))
            {
                ChangeCharacterStage(3, currentStage[3] - 1);
            }
            else
            {
                ChangeCharacterStage(3, currentStage[3] - 1);
            }

            UnlockCharacterStage(3);
            UpgradeCoinCount(level[3]);
        });
        btnCharacter5.onClick.AddListener(() =>
        {
            PressButtonSFX();
            SelectCharacters(4);
            InCharacterPanelSelectStage(currentStage[4], level[4]);

            if (PlayerPrefs.HasKey("CharacterFigure5"))
            {
                ChangeCharacterStage(4, currentStage[4] - 1);
            }
            else
            {
                ChangeCharacterStage(4, currentStage[4] - 1);
            }

            UnlockCharacterStage(4);
            UpgradeCoinCount(level[4]);
        });

        // Order on leaving: SaveData writes the selected hero and its level, then every hero's
        // stage is written, then the preview is rebuilt with isBack true so the old instance is
        // destroyed first.
        btnBack.onClick.AddListener(() =>
        {
            PressButtonSFX();
            SaveData();
            panelMain.SetActive(true);
            panelCharacterSelect.GetComponent<RectTransform>().parent.gameObject.SetActive(false);
            panelSkillAndProp.SetActive(false);
            // All five stages are written here, while SaveData writes the level of the current
            // character only.
            PlayerPrefs.SetInt("CharacterFigure1", currentStage[0]);
            PlayerPrefs.SetInt("CharacterFigure2", currentStage[1]);
            PlayerPrefs.SetInt("CharacterFigure3", currentStage[2]);
            PlayerPrefs.SetInt("CharacterFigure4", currentStage[3]);
            PlayerPrefs.SetInt("CharacterFigure5", currentStage[4]);
            InstantiateCharacter(true, true);
            panelHint.SetActive(false);
        });
    }

    private void Update()
    {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A))
        {
            PlayerPrefs.DeleteAll();
        }
#endif
    }

    /// <summary>
    /// The marker is re-parented to the button so it moves with that button's layout. Its position
    /// is then snapped to the button's centre.
    /// </summary>
    public void SelectStage(Button stage)
    {
        objStageSelect.GetComponent<RectTransform>().parent = stage.GetComponent<RectTransform>();
        objStageSelect.GetComponent<RectTransform>().position = stage.GetComponent<RectTransform>().position;
    }

    /// <summary>
    /// An empty heroID falls back to "101", so the stored selection always names a hero. Only the
    /// level of the slot in characterID is saved. Levels of other heroes changed in the same visit
    /// are not written here.
    /// </summary>
    public void SaveData()
    {
        if (string.IsNullOrEmpty(heroID))
        {
            heroID = "101";
        }

        PlayerPrefs.SetString("CharacterSelected", heroID);

        switch (characterID)
        {
            case 0:
                PlayerPrefs.SetInt("CharacterLevel1", level[0]);
                break;
            case 1:
                PlayerPrefs.SetInt("CharacterLevel2", level[1]);
                break;
            case 2:
                PlayerPrefs.SetInt("CharacterLevel3", level[2]);
                break;
            case 3:
                PlayerPrefs.SetInt("CharacterLevel4", level[3]);
                break;
            case 4:
                PlayerPrefs.SetInt("CharacterLevel5", level[4]);
                break;
        }
    }


    /// <summary>
    /// isBack destroys the previous preview, so repeated returns keep a single instance. Init
    /// passes false because no preview exists yet. The root is always spawned at the same fixed
    /// world position, with the hero nested under it without keeping world space.
    /// </summary>
    public void InstantiateCharacter(bool isReload, bool isBack)
    {
        if (isBack)
        {
            Destroy(go);
        }

        go = Instantiate(gameObject.GetComponent<CharacterHolder>().mBasicPrefab, new Vector3(6f, 2.06f, -0.72f), Quaternion.identity) as GameObject;
        Transform hero = Instantiate(gameObject.GetComponent<CharacterHolder>().GetHero(isReload), go.transform, false) as Transform;
    }

    /// <summary>
    /// An ID outside 0..4 matches no case and leaves the current selection untouched.
    /// </summary>
    public void SelectCharacters(int ID)
    {
        switch (ID)
        {
            case 0:
                textCharacterName.text = InitCharacterName(ID);
                textCharacterDes.text = InitCharacterDes(ID);
                ChangeCharacterSkill(ID);
                ChangeIdAndChangeLevel(ID);
                ChangeCharacterSprite(imageStageSprite1, btnCharacter1);
                break;
            case 1:
                textCharacterName.text = InitCharacterName(ID);
                textCharacterDes.text = InitCharacterDes(ID);
                ChangeCharacterSkill(ID);
                ChangeIdAndChangeLevel(ID);
                ChangeCharacterSprite(imageStageSprite2, btnCharacter2);
                break;
            case 2:
                textCharacterName.text = InitCharacterName(ID);
                textCharacterDes.text = InitCharacterDes(ID);
                ChangeCharacterSkill(ID);
                ChangeIdAndChangeLevel(ID);
                ChangeCharacterSprite(imageStageSprite3, btnCharacter3);
                break;
            case 3:
                textCharacterName.text = InitCharacterName(ID);
                textCharacterDes.text = InitCharacterDes(ID);
                ChangeCharacterSkill(ID);
                ChangeIdAndChangeLevel(ID);
                ChangeCharacterSprite(imageStageSprite4, btnCharacter4);
                break;
            case 4:
                textCharacterName.text = InitCharacterName(ID);
                textCharacterDes.text = InitCharacterDes(ID);
                ChangeCharacterSkill(ID);
                ChangeIdAndChangeLevel(ID);
                ChangeCharacterSprite(imageStageSprite5, btnCharacter5);
                break;

        }
    }

    /// <summary>
    /// Each stage sprite array needs three entries, one per stage button. The character-select
    /// frame jumps to the pressed hero button.
    /// </summary>
    public void ChangeCharacterSprite(Sprite[] imageStageSprite, Button btnCharacter)
    {
        btnStage1.image.sprite = imageStageSprite[0];
        btnStage2.image.sprite = imageStageSprite[1];
        btnStage3.image.sprite = imageStageSprite[2];
        objCharacterSelect.transform.position = btnCharacter.transform.position;
    }

    /// <summary>
    /// Sets both the slot index and the hero id used by SaveData. The animator is reset to the base
    /// controller, which callers then override per stage.
    /// </summary>
    public void ChangeIdAndChangeLevel(int index)
    {
        characterID = index;
        heroID = GameDataLoader.Instance.heroData.heroList[index].id;
        textCharacterSkillDes.text = GetCharacterSkillDes(id[index], level[index]);
        textCharacterLevel.text = level[index].ToString();
        // Installs the base controller. ChangeCharacterStage is called after this and replaces it
        // with the stage-specific one.
        imageCharacter.GetComponent<Animator>().runtimeAnimatorController = controllerCharacters[index];
    }

    /// <summary>
    /// Lock overlays: LockStage[0] covers stage 2 and opens at level 20, and LockStage[1] covers
    /// stage 3 and opens at level 40. For example, level 25 hides only the first lock. A level
    /// below 1 matches no branch and leaves both overlays as they were.
    /// </summary>
    public void UnlockCharacterStage(int id)
    {
        if (level[id] >= 1 && level[id] < 20)
        {
            LockStage[0].gameObject.SetActive(true);
            LockStage[1].gameObject.SetActive(true);
        }

        if (level[id] >= 20 && level[id] < 40)
        {
            LockStage[0].gameObject.SetActive(false);
            LockStage[1].gameObject.SetActive(true);
        }

        if (level[id] >= 40)
        {
            LockStage[0].gameObject.SetActive(false);
            LockStage[1].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// id outside 0..4 changes nothing. stage must be 0..2 and inside the chosen array.
    /// </summary>
    public void ChangeCharacterStage(int id, int stage)
    {
        switch (id)
        {
            case 0:
                imageCharacter.GetComponent<Animator>().runtimeAnimatorController = stageControllerCharacters1[stage];
                break;
            case 1:
                imageCharacter.GetComponent<Animator>().runtimeAnimatorController = stageControllerCharacters2[stage];
                break;
            case 2:
                imageCharacter.GetComponent<Animator>().runtimeAnimatorController = stageControllerCharacters3[stage];
                break;
            case 3:
                imageCharacter.GetComponent<Animator>().runtimeAnimatorController = stageControllerCharacters4[stage];
                break;
            case 4:
                imageCharacter.GetComponent<Animator>().runtimeAnimatorController = stageControllerCharacters5[stage];
                break;
        }

    }
    public void CharacterUpgrade(int id)
    {
        int totalCoin = PlayerPrefs.GetInt("total coin");
        if (totalCoin >= upgradeCoinCount && level[id] < maxLevel)
        {
            SaveCoin(totalCoin - upgradeCoinCount);
            level[id]++;
            fxCharacterUpgrade.Play();
            UpgradeCoinCount(level[id]);
            textCoinCount.text = PlayerPrefs.GetInt("total coin") + "";
        }
        else
        {
            panelHint.SetActive(true);
        }
    }





    private void SaveCoin(int count)
    {
        PlayerPrefs.SetInt("total coin", count);
    }


    /// <summary>
    /// The cost table is indexed by level - 1, so level 1 reads heroCostList[0]. Level must be at
    /// least 1 and no greater than the table length, or the index is out of range.
    /// </summary>
    public void UpgradeCoinCount(int level)
    {
        // The stored cost is reused by Init to fill the upgrade text, so this must run before that
        // text is set.
        upgradeCoinCount = GameDataLoader.Instance.heroUpdatecost.heroCostList[level - 1].cost;
        textUpgradeCoinCount.text = upgradeCoinCount + "";
    }
}
