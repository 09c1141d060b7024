/*
 * Runs one play session of a runner game. It spawns the hero and the follower characters and sends
 * jump input to the whole group. It also tracks distance, coins and crystals, raises game speed by
 * level, runs a timed hero power with a cooldown, and shows the pause and result panels. Update
 * moves distance and cooldown forward only while GS is Play, and it reads touch and keyboard every
 * frame, passing actions to each character's Player_Move with a delay set by list position.
 * mPlayerList is the shared state that AddPlayer, RemovePlayer, ChangeFirstPlayer, SetOdds and the
 * jump loops all work on. At game over the totals go to the server, and they are saved locally
 * only when the request succeeds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Game_Manager : MonoBehaviour {

    /// <summary>
    /// Gates the meter and cooldown updates and all jump input, and picks which buttons respond:
    /// Play, Pause and End are the states set in this class.
    /// </summary>
    public GameState GS;

    /// <summary>
    /// Spawn point of the starting hero. ChangeFirstPlayer also reuses its z, so a replacement hero
    /// returns to this depth.
    /// </summary>
    private Vector3 mHeroPos = new Vector3(6f, 2.06f, -0.9f);

    public Box_Loop _BL;

    private Scroll_Mapping[] _SM;

    /// <summary>
    /// Holds every live character, hero and followers. AddPlayer sorts it by x descending, so index
    /// 0 is the front-most character. GetFirstPlayer, the jump stagger and HeroPower103 all rely on
    /// that order.
    /// </summary>
    private List<GameObject> mPlayerList = new List<GameObject>();

    public GameObject mPlayerHolder;

    public GameObject mEfxGrow;

    public AudioManagerS _AM;

    public AudioSource BGMPlayer;

    public static Game_Manager Instance { get; private set; }

    /// <summary>
    /// Row from GameDataLoader that matches the selected hero id and level. SetHeroPower fills it,
    /// and Start does this through AddPlayer before Update or SetOdds read it.
    /// </summary>
    private HeroPower mHeroPower;

    [Header("hero power")]
    public Button btnHeroPower;

    public Sprite imgHeroPower1;
    public Sprite imgHeroPower2;
    public Sprite imgHeroPower3;

    public Image maskHeroPower;

    /// <summary>
    /// True while the power is ready. UseHeroPowerCoroutine clears it, and CoolDownHeroPower sets
    /// it again once coolDownTime reaches mHeroPower.coolDown.
    /// </summary>
    private bool hasCoolDown = true;
    /// <summary>
    /// Counted in unscaled seconds, so level speed-ups and the power's slow motion do not stretch
    /// the cooldown.
    /// </summary>
    private float coolDownTime;

    /// <summary>
    /// Counts the calls in the current HeroPower103 chain and goes back to zero when the chain
    /// ends.
    /// </summary>
    private int invokeCount;

    /// <summary>
    /// Per-index stagger for jump actions: the character at index i acts after i * 0.08 s, so index
    /// 3 waits 0.24 s, which gives a ripple from front to back.
    /// </summary>
    private float jumpDelay = 0.08f;

    [Header("score")]
    public float mTotalMeter;
    public int mGetCoin;
    public int mExtraCoin;
    public int mTotalCoin;
    public int mTotalCrystal;

    /// <summary>
    /// Number of followers whose id matches the hero power's id. Each coin picked up adds this many
    /// bonus coins.
    /// </summary>
    public int mCoinOdds;

    public Transform mCoinEffectPos;
    public Image imgOddsIcons;
    public Text labelOdds;

    [Header("uGUI")]
    public Transform mUiCanvasTrans;
    public GameObject mFadeIn;
    public GameObject mFadeOut;
    public Text Gold_Label;
    public Text Meter_Label;
    public Text mLifeLabel;
    public Fade _fade;
    public Button btnPause;
    public GameObject panelPause;
    public Button btnContinue;
    public Button btnReplay;
    public Button btnMain;
    public GameObject panelResult;
    public Text lableResultHistory;
    public Text labelResultCoin;
    public Text labelResultExtraCoin;
    public Text labelResultMeter;
    public Text labelResultCrystal;

    public Button btnReplay2;
    public Button btnMain2;

    public Image imgHighScore;
    public Image imgXiaodiMax;

    /// <summary>
    /// Registers the singleton and runs Constants.Init before any Start. Both audio references come
    /// from a scene object named AudioManager that must carry both components.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        Constants.Init();
        _AM = GameObject.Find("AudioManager").GetComponent<AudioManagerS>();
        BGMPlayer = GameObject.Find("AudioManager").GetComponent<AudioSource>();
    }

    /// <summary>
    /// Finds the box maker and sky scroll objects by name, and each is optional. It then spawns the
    /// starting hero with an empty crystal name, which takes AddPlayer's hero branch and sets up
    /// the hero power before InitUI wires the buttons.
    /// </summary>
    private void Start() {

        GameObject mBoxMakerGO = GameObject.Find("02_Box_Maker");
        if (mBoxMakerGO != null)
        {
            _BL = mBoxMakerGO.GetComponent<Box_Loop>();
        }

        GameObject mParallaxSkyGO = GameObject.Find("01_Sky");
        if (mParallaxSkyGO != null)
        {
            _SM = mParallaxSkyGO.GetComponentsInChildren<Scroll_Mapping>();
        }

        AddPlayer(mHeroPos,string.Empty);

        InitUI();

        SCREENSETTING();
    }

    private void SCREENSETTING()
    {
        // Passing false keeps the prefab's own local layout under the canvas instead of its world
        // position.
        Instantiate(mFadeOut, mUiCanvasTrans, false);
    }

    private void Update()
    {
        if (GS == GameState.Play) {
            METERUPDATE();
            CoolDownHeroPower();
        }
        TOUCH();
        KEYBOARD();

        // The P key spawns an extra character at a random x and z through AddPlayer with an empty
        // name, so it takes the hero branch. The L key triggers the power. Neither key checks GS.
        if (Input.GetKeyDown(KeyCode.P)) {
            AddPlayer(new Vector3(Random.Range(5f, 9f), 2.60f, Random.Range(-0.72f, 0.46f)),string.Empty);
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
            UseHeroPower();
        }
    }

    private void InitUI()
    {
        // Each button checks GS, so it acts only in the state its panel belongs to: pause only in
        // Play, the pause-panel buttons only in Pause, and the result-panel buttons only at End.
        btnPause.onClick.AddListener(() =>
        {
            PressButtonSFX();

            if (GS == GameState.Play)
            {
                GS = GameState.Pause;
                // Freezes time with a scale of 0 but passes false, so Constants.GameSpeed keeps
                // the running speed that Continue restores.
                SetGameSpeed(0f, false);
                panelPause.SetActive(true);
                BGMPlayer.Pause();
            }
        });

        btnContinue.onClick.AddListener(() =>
        {
            PressButtonSFX();

            if (GS == GameState.Pause)
            {
                SetGameSpeed(Constants.GameSpeed, true);
                GS = GameState.Play;
                panelPause.SetActive(false);
                BGMPlayer.UnPause();
            }
        });

        btnReplay.onClick.AddListener(() =>
        {
            PressButtonSFX();

            if (GS == GameState.Pause)
            {
                // Resets speed to 1 and stores it, so the reloaded scene starts at normal speed
                // and not at the paused or levelled value.
                SetGameSpeed(1f, true);
                StartCoroutine(RestartPlay());
            }
        });

        btnMain.onClick.AddListener(() =>
        {
            PressButtonSFX();

            if (GS == GameState.Pause)
            {
                SetGameSpeed(1f, true);
                SceneManager.LoadScene("[IntroScene]");
            }
        });

        btnReplay2.onClick.AddListener(() =>
        {
            PressButtonSFX();

            if (GS == GameState.End)
            {
                SetGameSpeed(1f, true);
                StartCoroutine(RestartPlay());
            }
        });

        btnMain2.onClick.AddListener(() =>
        {
            PressButtonSFX();

            if (GS == GameState.End)
            {
                SetGameSpeed(1f, true);
                SceneManager.LoadScene("[IntroScene]");
            }
        });

    }

    /// <summary>
    /// Always sets Time.timeScale to v. Only when changeGameSpeed is true does it also store v as
    /// Constants.GameSpeed, the value that Continue and the end of the power restore.
    /// </summary>
    private void SetGameSpeed(float v,bool changeGameSpeed)
    {
        Time.timeScale = v;

        if (changeGameSpeed)
        {
            Constants.GameSpeed = v;
        }

        print("GameSpeed=" + Constants.GameSpeed);
    }

    private IEnumerator RestartPlay() {

        Instantiate(mFadeIn, mUiCanvasTrans, false);

        // A realtime wait, so the fade-in still gets half a second even if timeScale is 0.
        yield return new WaitForSecondsRealtime(0.5f);

        SceneManager.LoadScene("[PlayScene]");
    }

    public void GameOverCheck()
    {
        // With no characters left, this starts the result sequence. Otherwise, if no Hero remains,
        // it hides the power button and schedules ChangeFirstPlayer 3 scaled seconds later. The
        // IsInvoking check keeps repeated calls from queuing more than one swap.
        if (mPlayerList.Count == 0)
        {
            StartCoroutine(ShowResult());
        }
        else
        {
            GameObject hero = mPlayerList.Find(obj => obj.GetComponent<Player_Move>().mCharacter == PlayerType.Hero);
            if (hero == null)
            {

                print("变身！！");

                HideHeroPower();

                if (!IsInvoking("ChangeFirstPlayer"))
                    Invoke("ChangeFirstPlayer", 3f);
            }
        }

        CheckXiaodiReachMax(false);

        SetOdds();
    }

    private IEnumerator ShowResult()
    {
        // Sets GS to End here, before the first yield. This stops the meter, cooldown and jump
        // input, and only the result-panel buttons now respond.
        BGMPlayer.Stop();
        if (_AM != null)
        {
            _AM.PlaySFX("GameoverSFX", 0.6f);
        }
        GS = GameState.End;

        _fade.FadeOut();

        yield return new WaitForSecondsRealtime(1f);

        panelResult.gameObject.SetActive(true);

        labelResultCoin.text = string.Format("{0:N0}", mGetCoin);
        // Base coins appear at once. The bonus coins roll up from 0 through
        // TrundleNumberCoroutine.
        ShowTrundleNumber(labelResultExtraCoin, mExtraCoin, 0);

        labelResultMeter.text = ((int)mTotalMeter).ToString();

        labelResultCrystal.text = mTotalCrystal.ToString();

        // Sends mTotalCoin, the base and bonus together. The local totals change only in
        // OnAddCoinResponse.
        AddCoin(mTotalCoin);

        // A new record shows in the history label only after OnSetMaxScoreResponse succeeds.
        // Otherwise the label shows the stored best.
        if (mTotalMeter > PlayerPrefs.GetInt("history highest", 0)) {

            SetMaxScore((int)mTotalMeter);

            // Invoke delays run in scaled time, so multiplying by timeScale keeps these near 1.5
            // real seconds. At timeScale 1.5 the delay is 2.25 scaled seconds, which is 1.5 real
            // seconds.
            Invoke("ShowHightScore", 1.5f * Time.timeScale);

            Invoke("HighScoreSFX", 1.5f * Time.timeScale);
        }
        else
        {
            lableResultHistory.text = PlayerPrefs.GetInt("history highest", 0).ToString();
        }
    }

    private void HighScoreSFX()
    {
        _AM.PlaySFX("HighestscoreSFX", 0.5f);
    }

    private void ShowHightScore()
    {
        imgHighScore.gameObject.SetActive(true);
    }

    private void ShowTrundleNumber(Text text,int number,int from) {

        StartCoroutine(TrundleNumberCoroutine(text,number,from));
    }

    /// <summary>
    /// Each step adds one twentieth of the remaining gap, but at least 1, waits for end of frame,
    /// writes the value and starts the next step as a new coroutine. From 0 to 100 the steps give
    /// 5, then 9, then smaller gains, ending in steps of 1. If number is not above from, the label
    /// is not touched.
    /// </summary>
    private IEnumerator TrundleNumberCoroutine(Text text,int number, int from) {

        if (from < number)
        {
            from += (number - from) / 20 > 1 ? (number - from) / 20 : 1;

            yield return new WaitForEndOfFrame();

            text.text = from.ToString();

            ShowTrundleNumber(text, number, from);
        }
    }

    private void AddCoin(int value) {

        // Sends the value with the session string saved under "local session". The callback
        // receives the result code.
        RequestParam param = new RequestParam();
        param.value = value;
        RequestAddCoin req = new RequestAddCoin(PlayerPrefs.GetString("local session"), param);
        Network.Instance.Request(req, OnAddCoinResponse, null);

    }

    private void OnAddCoinResponse(string data, int code, object obj)
    {
        if (code == 0)
        {
            // Adds this run's coins and crystals to the saved lifetime totals, only on code 0.
            // Crystals are saved here even though only the coin value is sent.
            PlayerPrefs.SetInt("total coin", mTotalCoin + PlayerPrefs.GetInt("total coin", 0));
            PlayerPrefs.SetInt("total crystal", mTotalCrystal + PlayerPrefs.GetInt("total crystal", 0));
        }
        else
        {
        }
    }

    private void SetMaxScore(int value) {

        RequestParam param = new RequestParam();
        param.value = value;
        RequestSetMaxScore req = new RequestSetMaxScore(PlayerPrefs.GetString("local session"), param);
        Network.Instance.Request(req, OnSetMaxScoreResponse, null);
    }

    private void OnSetMaxScoreResponse(string data, int code, object obj)
    {
        if (code == 0)
        {
            // The stored best is raised only after the server accepts the score, and the label
            // then shows it.
            PlayerPrefs.SetInt("history highest", (int)mTotalMeter);

            lableResultHistory.text = PlayerPrefs.GetInt("history highest", 0).ToString();
        }
        else
        {
        }
    }

    public void GetCoin() {

        // Each pickup adds 1 base coin plus mCoinOdds bonus coins. With odds 3, mTotalCoin rises
        // by 4.
        ++mGetCoin;

        mExtraCoin += mCoinOdds;

        mTotalCoin = mGetCoin + mExtraCoin;

        Gold_Label.text = mTotalCoin.ToString();
    }

    public void GetCrystal(Vector3 v,string crystalName) {

        // The crystal always counts. A follower is spawned only when CheckXiaodiReachMax allows
        // one more, and the crystal's name picks its type in AddPlayer.
        ++mTotalCrystal;

        if (CheckXiaodiReachMax(true))
        {
            AddPlayer(v,crystalName);
        }
    }

    /// <summary>
    /// The cap is 10 characters, hero included. With isPlus true it asks whether one more may be
    /// added: at 9 it returns true and shows the max icon, since that addition reaches 10, and at
    /// 10 it shows the icon and returns false. With isPlus false it only syncs the icon to the
    /// current count and returns false.
    /// </summary>
    private bool CheckXiaodiReachMax(bool isPlus) {

        if (isPlus)
        {
            if (10 > mPlayerList.Count)
            {
                if (10 - mPlayerList.Count <= 1)
                {
                    imgXiaodiMax.gameObject.SetActive(true);
                }

                return true;
            }

            imgXiaodiMax.gameObject.SetActive(true);
        }
        else
        {
            if (10 > mPlayerList.Count)
            {
                imgXiaodiMax.gameObject.SetActive(false);
            }
            else
            {
                imgXiaodiMax.gameObject.SetActive(true);
            }
        }

        return false;
    }

    public void METERUPDATE()
    {
        // Scaled time means distance grows faster in real time as speed rises.
        mTotalMeter += Time.deltaTime * 5;

        Meter_Label.text = ((int)mTotalMeter).ToString();

        // A level-up happens when distance passes GameLevel * 100 while the level is below 10.
        // With level 3 the next one comes at 300. At most one level is gained per frame.
        if (mTotalMeter >= Constants.GameLevel * 100 && Constants.GameLevel < 10)
        {
            GameLevelUp();
        }
    }

    //按关卡加速
    public void GameLevelUp() {

        ++Constants.GameLevel;

        // Speed is 1 + level * 0.0625, so level 2 gives 1.125 and level 10 gives 1.625. It is
        // stored so that Continue and the end of the power return to it.
        SetGameSpeed(1f + Constants.GameLevel * 0.0625f,true);

    }

    private void AddPlayer(Vector3 v,string crystalName) {

        // Builds each character from the basic prefab with a model child under it. An empty
        // crystal name gives a hero with the selected id and sets up the power, and any other name
        // gives a follower.
        GameObject go = Instantiate(GetComponent<CharacterHolder>().mBasicPrefab, v, Quaternion.identity) as GameObject;

        Transform child;

        if (string.IsNullOrEmpty(crystalName))
        {
            child = Instantiate(GetComponent<CharacterHolder>().GetHero(false), go.transform, false) as Transform;

            go.GetComponent<Player_Move>().mCharacter = PlayerType.Hero;
            go.GetComponent<Player_Move>().mHeroId = PlayerPrefs.GetString("CharacterSelected", "101");

                SetHeroPower();
        }
        else
        {
            // "(Clone)" is the suffix Unity appends to instantiated copies, so these match spawned
            // crystal objects by name. Blue gives id 101, red 102, and purple and "ninja" 103.
            // Other names get the ninja effect and keep the prefab's id.
            switch (crystalName) {
                case "crystal blue(Clone)":
                case "crystal blue spring(Clone)":
                    PlayAndRecycleEfx(ObjectHolder.Instance.efxCrystalBreakBlue, 1f, v, null);

                    go.GetComponent<Player_Move>().mHeroId = "101";
                    go.GetComponent<Player_Move>().mHeroFigure = 0;
                    break;
                case "crystal red(Clone)":
                case "crystal red spring(Clone)":
                    PlayAndRecycleEfx(ObjectHolder.Instance.efxCrystalBreakRed, 1f, v, null);

                    go.GetComponent<Player_Move>().mHeroId = "102";
                    go.GetComponent<Player_Move>().mHeroFigure = 0;
                    break;
                case "crystal purple(Clone)":
                case "crystal purple spring(Clone)":
                    PlayAndRecycleEfx(ObjectHolder.Instance.efxCrystalBreakPurple, 1f, v, null);

                    go.GetComponent<Player_Move>().mHeroId = "103";
                    go.GetComponent<Player_Move>().mHeroFigure = 0;
                    break;
                case "ninja":
                    PlayAndRecycleEfx(ObjectHolder.Instance.efxNinjaBorn, 1f, v, null);

                    go.GetComponent<Player_Move>().mHeroId = "103";
                    go.GetComponent<Player_Move>().mHeroFigure = 0;
                    break;
                default:
                    PlayAndRecycleEfx(ObjectHolder.Instance.efxNinjaBorn, 1f, v, null);
                    break;
            }

            //子
            child = Instantiate(GetComponent<CharacterHolder>().GetXiaodi(crystalName), go.transform, false) as Transform;

            go.GetComponent<Player_Move>().mCharacter = PlayerType.Xiaodi;
        }

        go.GetComponent<Player_Move>().status = PlayerMoveStatus.Run;
  
        mPlayerList.Add(go);

        // Sorting by x descending puts the front-most character at index 0. The new character's
        // index then becomes its sibling index under mPlayerHolder, so the hierarchy order follows
        // the list.
        mPlayerList.Sort((GameObject go1, GameObject go2) => {
            return go2.transform.position.x.CompareTo(go1.transform.position.x);
        });

        go.transform.SetParent(mPlayerHolder.transform);

        go.transform.SetSiblingIndex(mPlayerList.IndexOf(go));

        // Pads the count to two digits: 7 shows as "07" and 10 as "10".
        mLifeLabel.text = mPlayerList.Count > 9 ? mPlayerList.Count.ToString() : "0" + mPlayerList.Count.ToString();

        CheckXiaodiReachMax(false);

        SetOdds();
    }

    public void ChangeFirstPlayer() {
        // Replaces the front character with a new hero at its x and y but at mHeroPos.z. It copies
        // the movement status and velocity so motion carries on mid-jump. Index 0 is overwritten
        // in place, so the count and label stay the same. With an empty list only the sound plays.
        GameObject firstPlayer = GetFirstPlayer();

        if (_AM != null)
        {
            _AM.PlaySFX("RespawnSFX", 1f);
        }

        if (firstPlayer) {

            Destroy(Instantiate(mEfxGrow, firstPlayer.transform.position, Quaternion.identity), 1f);

            GameObject go = Instantiate(GetComponent<CharacterHolder>().mBasicPrefab, new Vector3(firstPlayer.transform.position.x, firstPlayer.transform.position.y, mHeroPos.z), Quaternion.identity) as GameObject;

            Transform child = Instantiate(GetComponent<CharacterHolder>().GetHero(false), go.transform, false) as Transform;

            go.GetComponent<Player_Move>().mCharacter = PlayerType.Hero;
            go.GetComponent<Player_Move>().mHeroId = PlayerPrefs.GetString("CharacterSelected", "101");
            // Sets the power row again and shows the button that GameOverCheck hid.
            SetHeroPower();

            go.GetComponent<Player_Move>().status = firstPlayer.GetComponent<Player_Move>().status;
            go.GetComponent<Rigidbody>().velocity = firstPlayer.GetComponent<Rigidbody>().velocity;

            mPlayerList[0] = go;

            Destroy(firstPlayer);

            go.transform.SetParent(mPlayerHolder.transform);

            SetOdds();
        }
    }

    public void RemovePlayer(GameObject go)
    {
        // Only removes the object from the list and refreshes the count label. It does not destroy
        // the object or call GameOverCheck.
        mPlayerList.Remove(go);

        mLifeLabel.text = mPlayerList.Count > 9 ? mPlayerList.Count.ToString() : "0" + mPlayerList.Count.ToString();
    }

    public GameObject GetFirstPlayer() {
        return mPlayerList.Count > 0 ? mPlayerList[0] : null;
    }

    private void SetHeroPower()
    {
        // The id defaults to "101". Ids 104 and 105 read their level but get no icon, and unknown
        // ids keep level 1 with no icon. If no row matches the id and level, List.Find leaves
        // mHeroPower null.
        string id = PlayerPrefs.GetString("CharacterSelected", "101");
        int level = 1;
        Sprite icon = null;

        switch (id)
        {
            case "101":
                level = PlayerPrefs.GetInt("CharacterLevel1", 1);
                icon = imgHeroPower1;
                break;
            case "102":
                level = PlayerPrefs.GetInt("CharacterLevel2", 1);
                icon = imgHeroPower2;
                break;
            case "103":
                level = PlayerPrefs.GetInt("CharacterLevel3", 1);
                icon = imgHeroPower3;
                break;
            case "104":
                level = PlayerPrefs.GetInt("CharacterLevel4", 1);
                icon = null;
                break;
            case "105":
                level = PlayerPrefs.GetInt("CharacterLevel5", 1);
                icon = null;
                break;
            default:
                break;
        }

        mHeroPower = GameDataLoader.Instance.heroPowerData.heroPowerList.Find(hp => hp.heroId.Equals(id) && hp.heroLevel == level);

        btnHeroPower.image.sprite = icon;

        btnHeroPower.gameObject.SetActive(true);

        // Removing before adding keeps exactly one listener, even though this runs on every hero
        // spawn and swap.
        btnHeroPower.onClick.RemoveListener(UseHeroPower);
        btnHeroPower.onClick.AddListener(UseHeroPower);

    }

    private void HideHeroPower()
    {
        btnHeroPower.gameObject.SetActive(false);
    }

    private void UseHeroPower()
    {
        StartCoroutine(UseHeroPowerCoroutine());
    }

    private IEnumerator UseHeroPowerCoroutine()
    {
        // Slows time to 0.1 without storing it, shows the feature panel and waits 1.2 real
        // seconds. It then restores the stored speed and applies the effect: 101 shields heroes
        // and makes every listed character unstoppable, 102 shows the magnet effect on heroes and
        // widens every coin collector to radius 5, and 103 starts follower spawning.
        if (hasCoolDown)
        {
            // The cooldown is taken at once, so a second use during the slowdown finds it spent.
            hasCoolDown = false;

            SetGameSpeed(0.1f,false);

            ShowPowerFeature();

            //WaitForSecondsRealtime("1.2")大致为力量标志到结束的持续时间
            yield return new WaitForSecondsRealtime(1.2f);

            // A pause during the slowdown keeps the game stopped until it is continued.
            while (GS == GameState.Pause)
            {
                yield return null;
            }

            SetGameSpeed(Constants.GameSpeed,true);

            switch (mHeroPower.heroId)
            {
                case "101":
                    for (int i = 0; i < mPlayerList.Count; ++i)
                    {
                        if (mPlayerList[i].GetComponent<Player_Move>().mCharacter == PlayerType.Hero)
                        {
                            mPlayerList[i].transform.Find("fx_hudun").gameObject.SetActive(true);
                        }

                        mPlayerList[i].GetComponent<Player_Get>().beUnstoppable = true;
                    }
                    break;
                case "102":
                    for (int i = 0; i < mPlayerList.Count; ++i)
                    {
                        if (mPlayerList[i].GetComponent<Player_Move>().mCharacter == PlayerType.Hero)
                        {
                            mPlayerList[i].transform.Find("fx_xishou").gameObject.SetActive(true);
                        }

                        mPlayerList[i].transform.Find("Coin_Collector").GetComponent<SphereCollider>().radius = 5f;

                    }
                    break;
                case "103":
                    Invoke("HeroPower103", 0.3f);
                    break;
                default:
                    break;
            }

            print("冷却时间="+mHeroPower.coolDown);

            hasCoolDown = false;
            // The cooldown count restarts here, after the slowdown, so the 1.2 s showing does not
            // count toward it.
            coolDownTime = 0;

            // Scaled delay times timeScale equals duration in real seconds. A duration of 4 at
            // timeScale 1.25 is 5 scaled seconds, which is 4 real seconds.
            Invoke("StopHeroPower", mHeroPower.duration * Time.timeScale);
        }
    }

    private void HeroPower103()
    {
        ++invokeCount;

        float _r1 = Random.Range(5f, 9f);
        float _r2 = Random.Range(-0.72f, 0.46f);
        // Each call places a follower at a random x from 5 to 9 and a random z, just above the
        // front character's height. It is spawned only if under the cap, but the sound plays
        // either way.
        Vector3 v = new Vector3(_r1,mPlayerList[0].transform.position.y+0.1f,_r2);
        if (CheckXiaodiReachMax(true))
        {
            AddPlayer(v, "ninja");
        }

        if (_AM != null)
        {
            _AM.PlaySFX("MakeFollowerSFX", 1f);
        }

        // Repeats every 0.25 real seconds until invokeCount reaches mHeroPower.number. With number
        // 3, calls 1 and 2 reschedule and call 3 ends the chain and resets the count.
        if (invokeCount < mHeroPower.number)
        {
            Invoke("HeroPower103", Time.timeScale*0.25f);
        }
        else
        {
            CancelInvoke("HeroPower103");
            invokeCount = 0;
        }
    }

    private void ShowPowerFeature()
    {
        GameObject feature = null;

        // Ids 101 to 103 load their own panel from Resources, and any other id shows none.
        switch (mHeroPower.heroId) {
            case "101":
                if (_AM != null)
                {
                    _AM.PlaySFX("SkillSFX1", 1f);
                }
                feature = Resources.Load<GameObject>("prefab/UI/Feature Panel 1");
                break;
            case "102":
                if (_AM != null)
                {
                    _AM.PlaySFX("SkillSFX1", 1f);
                }
                feature = Resources.Load<GameObject>("prefab/UI/Feature Panel 2");
                break;
            case "103":
                if (_AM != null)
                {
                    _AM.PlaySFX("SkillSFX1", 1f);
                }
                feature = Resources.Load<GameObject>("prefab/UI/Feature Panel 3");
                break;

            default:
                break;
        }

        if (feature)
        {
            GameObject power = Instantiate(feature, mUiCanvasTrans, false) as GameObject;

            // Destroy delays are scaled. At the 0.1 slowdown, 0.12 scaled seconds is 1.2 real
            // seconds, which matches the power's wait.
            Destroy(power, Time.timeScale * 1.2f);
        }
    }

    private void StopHeroPower()
    {
        print("结束");

        // Undoes 101 and 102 on every character listed at this moment, and the collector radius
        // goes back to 0.5. Followers spawned by 103 stay.
        switch (mHeroPower.heroId)
        {
            case "101":
                for (int i = 0; i < mPlayerList.Count; ++i)
                {
                    mPlayerList[i].transform.Find("fx_hudun").gameObject.SetActive(false);
                    mPlayerList[i].GetComponent<Player_Get>().beUnstoppable = false;
                }
                break;
            case "102":
                for (int i = 0; i < mPlayerList.Count; ++i)
                {
                    mPlayerList[i].transform.Find("fx_xishou").gameObject.SetActive(false);
                    mPlayerList[i].transform.Find("Coin_Collector").GetComponent<SphereCollider>().radius = 0.5f;
                }
                break;
            case "103":

                break;
            default:
                break;
        }
    }

    private void CoolDownHeroPower()
    {
        // Runs only from Update in Play, so paused time does not count. The mask empties from 1 to
        // 0: with a cooldown of 10, after 4 s the fill is 0.6.
        if (!hasCoolDown)
        {
            coolDownTime += Time.unscaledDeltaTime;

            maskHeroPower.fillAmount = 1 - coolDownTime / mHeroPower.coolDown;

            if (coolDownTime >= mHeroPower.coolDown)
            {
                print("冷却");
                hasCoolDown = true;
            }
        }
    }

    private void SetOdds() {

        // The odds are the number of followers whose id equals the power's hero id. Hero
        // characters and other colours do not count.
        List<GameObject> xiaodiGoListOfSameIdWithHero = mPlayerList.FindAll(obj => obj.GetComponent<Player_Move>().mCharacter == PlayerType.Xiaodi && obj.GetComponent<Player_Move>().mHeroId == mHeroPower.heroId);

        mCoinOdds = xiaodiGoListOfSameIdWithHero.Count;
        print("倍率=" + mCoinOdds);

        //改变特效颜色
        if (mCoinOdds > 1 && mCoinOdds < 4)
        {
            mCoinEffectPos.Find("fx_jinbi1").gameObject.SetActive(true);
            mCoinEffectPos.Find("fx_jinbi2").gameObject.SetActive(false);
            mCoinEffectPos.Find("fx_jinbi3").gameObject.SetActive(false);
        }
        else if (mCoinOdds>=4 && mCoinOdds < 7)
        {
            mCoinEffectPos.Find("fx_jinbi1").gameObject.SetActive(false);
            mCoinEffectPos.Find("fx_jinbi2").gameObject.SetActive(true);
            mCoinEffectPos.Find("fx_jinbi3").gameObject.SetActive(false);
        }
        else if (mCoinOdds >= 7)
        {
            mCoinEffectPos.Find("fx_jinbi1").gameObject.SetActive(false);
            mCoinEffectPos.Find("fx_jinbi2").gameObject.SetActive(false);
            mCoinEffectPos.Find("fx_jinbi3").gameObject.SetActive(true);
        }
        else if (mCoinOdds <= 1){
            mCoinEffectPos.Find("fx_jinbi1").gameObject.SetActive(false);
            mCoinEffectPos.Find("fx_jinbi2").gameObject.SetActive(false);
            mCoinEffectPos.Find("fx_jinbi3").gameObject.SetActive(false);
        }

        //左上角
        //label
        if (mCoinOdds > 0)
        {
            // Shows odds plus one as the coin multiplier, so 3 followers read "x4", matching the 1
            // base plus 3 bonus coins in GetCoin.
            labelOdds.text = "x" + (mCoinOdds+1);
            imgOddsIcons.gameObject.SetActive(true);
        }
        else
        {
            imgOddsIcons.gameObject.SetActive(false);
        }

        //进度条
        for (int i = 0; i < xiaodiGoListOfSameIdWithHero.Count; i++)
        {
            string _name = string.Empty;

            switch (mHeroPower.heroId)
            {
                case "101":
                    _name = "fx_green_nengliang";
                    break;
                case "102":
                    _name = "fx_red_nengliang";
                    break;
                case "103":
                    _name = "fx_purple_nengliang";
                    break;
                default:
                    break;
            }

            // Turns on the colour energy effect for each matching follower. This method only ever
            // enables it.
            if (!string.IsNullOrEmpty(_name))
            {
                xiaodiGoListOfSameIdWithHero[i].transform.Find(_name).gameObject.SetActive(true);
            }
        }
    }

    public void PlayAndRecycleEfx(GameObject efx, float time, Vector3 v, Transform parent)
    {
        // Takes an instance from the pool and resets it through RecyclableObject when present.
        // Play(true) also starts child particle systems. The pool takes the object back after time
        // seconds. A null efx does nothing.
        if (efx)
        {
            GameObject eff = ObjectPoolMgr.Instance.AllocObject(efx, v, efx.transform.rotation, parent);

            if (eff.GetComponent<RecyclableObject>())
            {
                eff.GetComponent<RecyclableObject>().SetObjectStatus(eff);
            }
            eff.GetComponent<ParticleSystem>().Play(true);

            //粒子播放完成后回收利用
            ObjectPoolMgr.Instance.RecycleObjectInTime(eff, time);
        }
    }

    private void PressButtonSFX()
    {
        if (_AM != null)
        {
            _AM.PlaySFX("ButtonSFX", 1f);
        }
    }

    private void KEYBOARD() {

        // A press makes all characters double jump if the front one is jumping, and all jump if it
        // is running. Any other status gets no jump action, but jump force is still added. Release
        // stops the force. Every action is staggered by index.
        if (GS == GameState.Play)
        {
            if (Input.GetButtonDown("Jump"))
            {
                if (GetFirstPlayer().GetComponent<Player_Move>().status == PlayerMoveStatus.Jump)
                {
                    for (int i = 0; i < mPlayerList.Count; ++i)
                    {
                        GameObject go = mPlayerList[i];
                        go.GetComponent<Player_Move>().ActionDoubleJump(i * jumpDelay);
                    }
                }
                else if (GetFirstPlayer().GetComponent<Player_Move>().status == PlayerMoveStatus.Run)
                {
                    for (int i = 0; i < mPlayerList.Count; ++i)
                    {
                        GameObject go = mPlayerList[i];
                        go.GetComponent<Player_Move>().ActionJump(i * jumpDelay);
                    }
                }

                for (int i = 0; i < mPlayerList.Count; ++i)
                {
                    GameObject go = mPlayerList[i];

                    go.GetComponent<Player_Move>().ActionAddJumpForce(i * jumpDelay);
                }
            }
            else if (Input.GetButtonUp("Jump"))
            {
                for (int i = 0; i < mPlayerList.Count; ++i)
                {
                    GameObject go = mPlayerList[i];

                    go.GetComponent<Player_Move>().ActionStopJumpForce(i * jumpDelay);
                }
            }
        }
    }

    private void TOUCH() {

        if (Input.touchCount > 0) {
            // Only the first touch counts, and it is ignored over UI elements, so tapping a button
            // does not also jump. Began and Ended mirror the Jump button press and release.
            if (!EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) && GS == GameState.Play) {

                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (GetFirstPlayer().GetComponent<Player_Move>().status == PlayerMoveStatus.Jump)
                    {
                        for (int i = 0; i < mPlayerList.Count; ++i)
                        {
                            GameObject go = mPlayerList[i];
                            go.GetComponent<Player_Move>().ActionDoubleJump(i * jumpDelay);
                        }
                    }
                    else if (GetFirstPlayer().GetComponent<Player_Move>().status == PlayerMoveStatus.Run)
                    {
                        for (int i = 0; i < mPlayerList.Count; ++i)
                        {
                            GameObject go = mPlayerList[i];
                            go.GetComponent<Player_Move>().ActionJump(i * jumpDelay);
                        }
                    }

                    for (int i = 0; i < mPlayerList.Count; ++i)
                    {
                        GameObject go = mPlayerList[i];

                        go.GetComponent<Player_Move>().ActionAddJumpForce(i * jumpDelay);
                    }
                }
                else if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    for (int i = 0; i < mPlayerList.Count; ++i)
                    {
                        GameObject go = mPlayerList[i];

                        go.GetComponent<Player_Move>().ActionStopJumpForce(i * jumpDelay);
                    }
                }

            }
        }
    }

}
