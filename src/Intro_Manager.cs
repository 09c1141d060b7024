/*
 * Drives the intro screen's login flow and main menu. Start plays the fade, wires every button,
 * then reads a cached session from PlayerPrefs: if there is one it fetches main data, otherwise it
 * shows the login panel. A guest login registers a generated account, saves its credentials and
 * logs in. A phone login first requests a verify code, which starts a 60-second countdown that
 * Update runs. Both logins store the returned session and then fetch main data. That response
 * fills PlayerPrefs with coins, best score and hero levels and opens the main panel; on failure it
 * clears the session and returns to login.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public class Intro_Manager : MonoBehaviour
{

    public Fade _fade;
    GUIStyle guiRectStyle;
	float screenX, screenY;
	private AudioManagerS _AM;

    /// <summary>
    /// Credentials built during registration or read from the input fields; the guest username and
    /// password go to PlayerPrefs only after registration succeeds.
    /// </summary>
    string local_username;
    string local_password;
    string local_mobile;
    string local_verify_code;
    string local_session;


    [Header("UGUI")]
    public GameObject panelLogin;
    public Button btnGuestLogin;
    public Button btnPhoneRegister;

    public GameObject panelPhoneRegister;
    public InputField inputPhoneNumber;
    public InputField inputVerifyCode;
    public Button btnGetVerifyCode;
    public Button btnConfirmMobile;
    public Button btnInputPhoneBack;

    public GameObject panelMain;
    public Text txtScore;
    public Button btnStart;
    public Button btnCharacter;
    public Button btnSetting;

    public GameObject panelCharacter;
    public GameObject panelSetting;
    public Text txtUid;
    public Button btnLogout;
    public Button btnSettingBack;

    [Header("短信倒计时")]
    public bool mCounting = false;
    public int mTimeLength = 60;
    public int mTimeCount;
    public Image imgGetCode;
    public Text txtCount;
    /// <summary>
    /// Static, so it is shared by every Intro_Manager instance; it is set when the server accepts a
    /// verify code request.
    /// </summary>
    static float mStartTime;


    [Header("转场")]
    public GameObject imgFadeIn;
    public GameObject imgFadeOut;
    public Transform canvas;


	//UI弹窗的Delegate方法
	static Utils.DialogFunc em;



    /// <summary>
    /// Requests a fixed web page and, once the download finishes, prints either its error or its
    /// text.
    /// </summary>
    IEnumerator TestBaidu()
    {
        WWW baidu_www = new WWW("https://www.baidu.com/");

        yield return baidu_www;

        if (!String.IsNullOrEmpty(baidu_www.error))
        {
            print(baidu_www.error);
        }
        else
        {
            print(baidu_www.text);
        }
    }



    void Awake()
	{
        // Called in Awake, so it runs before this object's Start sends any request.
        Constants.Init();


		// PressButtonSFX checks this reference for null before using it.
		_AM = GameObject.Find("AudioManager").GetComponent<AudioManagerS>();



	}


	void Start()
	{
        _fade.FadeIn();

		SCREENSETTING();

        //初始化所有自定义UI
        InitUI();



        // An empty string means no earlier login is cached, so the login panel is shown; otherwise
        // the stored session is used directly to fetch main data.
        local_session = PlayerPrefs.GetString("local session");

        //检查本地是否有缓存用户
        if (!string.IsNullOrEmpty(local_session))
        {
            //从服务器获取数据
            GetMainData();
        }
        else
        {
            panelLogin.SetActive(true);
        }
	}


	void Update()
    {
        if (mCounting)
        {
            // Example: with mTimeLength 60 and 12.4 seconds elapsed, 60 - 12.4 = 47.6, which the
            // cast truncates to 47.
            mTimeCount = (int)(mTimeLength - (Time.time - mStartTime));

            txtCount.text = mTimeCount.ToString() + " s";

            // Because the cast truncates, the count reaches 0 once more than 59 seconds have
            // passed; the button is then re-enabled and counting stops.
            if (mTimeCount <= 0)
            {
                imgGetCode.gameObject.SetActive(true);
                txtCount.text = string.Empty;
                btnGetVerifyCode.enabled = true;
                mCounting = false;
            }
        }


		if (Input.GetKeyDown(KeyCode.Escape))
		{
            // Escape only acts while the login or main panel exists under Canvas; it closes an
            // open dialog, or else opens a quit confirmation.
            if (GameObject.Find("Canvas/Panel Login") || GameObject.Find("Canvas/Panel Main"))
            {
                //如果弹窗，则取消弹窗
                if (GameObject.Find("Canvas/Panel Dialog(Clone)"))
                {
                    Destroy(GameObject.Find("Canvas/Panel Dialog(Clone)"));
                }
                //没弹窗则新建
                else
                {
                    Utils.ShowDialog("确认退出？", delegate
                    {
                        Application.Quit();
                    });
                }

            }

        }


	}




    void GuestRegister()
    {
        print("GuestRegist ()");

        // The name is player plus month, day, hour, minute and second, so two guests who register
        // in the same second get the same name.
        local_username = "player" + DateTime.Now.ToString("MMddHHmmss");
        // The password is the MD5 of a random 8-character string, so the player never types it and
        // it is kept only in PlayerPrefs.
        local_password = Utils.GetMD5(Utils.GetRandomString(8));

        RequestRegister r = new RequestRegister(
                    string.Empty,
                    new RequestParam(
                        local_username,
                        local_password
                    )
        );

        // The callback gets the raw response text and a status code, and 0 is treated as success.
        Network.Instance.Request(r, OnGuestRegistResponse);


    }


    void OnGuestRegistResponse(string data, int code, System.Object obj)
    {
        if (code == 0)
        {
            print("注册成功");

            // These are saved before login so the settings panel can later show the username.
            PlayerPrefs.SetString("local username", local_username);
            PlayerPrefs.SetString("local password", local_password);

            UserLogin();
        }
        else
        {
            print("注册失败");
        }
    }



    /// <summary>
    /// Uses the fields set by GuestRegister; its response handler is shared with the mobile login.
    /// </summary>
    void UserLogin()
    {
        print("GuestLogin ():U=" + local_username);


        RequestLogin r = new RequestLogin(
                    string.Empty,
                    new RequestParam(
                        local_username,
                        local_password
                    )
        );


        Network.Instance.Request(r, OnGuestLoginResponse);
    }




    void OnGuestLoginResponse(string data, int code, System.Object obj)
    {
        if (code == 0)
        {
            print("登录成功");

            // Guest and mobile logins are parsed with the same type, and only the session is kept.
            ResponseBody<ResponseLoginByUsernameAndPasswordParam> response = JsonConvert.DeserializeObject<ResponseBody<ResponseLoginByUsernameAndPasswordParam>>(data);

            PlayerPrefs.SetString("local session", response.response.session);

            // GetMainData reads the session back from PlayerPrefs, so the session must be saved
            // first.
            GetMainData();
        }
        else
        {
            print("登录失败");
        }
    }




    void GetVerifyCode()
    {
        local_mobile = inputPhoneNumber.text;

        // An empty number sends nothing; no format check is made here.
        if (!string.IsNullOrEmpty(local_mobile))
        {
            RequestGetVerifyCode r = new RequestGetVerifyCode(
                        local_mobile
            );

            Network.Instance.Request(r, OnGetVerifyCodeResponse);
        }
    }


    void OnGetVerifyCodeResponse(string data, int code, System.Object obj)
    {
        if (code == 0)
        {
            // The number is saved so the settings panel can show it when no guest username exists.
            PlayerPrefs.SetString("local mobile", local_mobile);

            // Disabling the button component blocks more requests until Update ends the countdown.
            btnGetVerifyCode.enabled = false;
            imgGetCode.gameObject.SetActive(false);
            mStartTime = Time.time;
            mCounting = true;
        }
        else
        {
            
        }
    }



    void LoginWithVerifyCode()
    {
        local_mobile = inputPhoneNumber.text;
        local_verify_code = inputVerifyCode.text;


        // Both fields must be non-empty; the response then goes through the same handler as a
        // guest login.
        if (!string.IsNullOrEmpty(local_mobile) && !string.IsNullOrEmpty(local_verify_code))
        {
            print("LoginWithVerifyCode ():M=" + local_mobile);

            RequestLoginByMobile r = new RequestLoginByMobile(
                        local_mobile,
                        local_verify_code
            );

            Network.Instance.Request(r, OnGuestLoginResponse);
        }
    }




    void GetMainData()
    {
        print("GetMainData ()");

        // The session comes from PlayerPrefs, not local_session, so a session that a login
        // response has just saved is used.
        RequestGetMainData r = new RequestGetMainData(PlayerPrefs.GetString("local session"), new RequestParam());

        Network.Instance.Request(r, OnGetMainDataResponse);
    }



    void OnGetMainDataResponse(string data, int code, System.Object obj)
    {
        if (code == 0)
        {
            print("数据获取成功");


            panelLogin.SetActive(false);
            panelPhoneRegister.SetActive(false);
            panelMain.SetActive(true);

            // The username wins over the mobile number; if both are empty, the Uid text keeps its
            // current value.
            if (!string.IsNullOrEmpty(PlayerPrefs.GetString("local username")))
            {
                txtUid.text = PlayerPrefs.GetString("local username");
            }
            else if (!string.IsNullOrEmpty(PlayerPrefs.GetString("local mobile")))
            {
                txtUid.text = PlayerPrefs.GetString("local mobile");
            }


            ResponseBody<ResponseGetMainDataParam> response = JsonConvert.DeserializeObject<ResponseBody<ResponseGetMainDataParam>>(data);


            PlayerPrefs.SetInt("total coin", response.response.coin);
            PlayerPrefs.SetInt("history highest", response.response.max_score);

            txtScore.text = response.response.max_score.ToString();


            // Hero ids 101, 102 and 103 map to slots 1, 2 and 3; any other id is ignored.
            foreach (ResponseGetMainDataParam.UserHeroData heroData in response.response.heros)
            {
                switch (heroData.id)
                {
                    case 101:
                        PlayerPrefs.SetInt("CharacterLevel1", heroData.level);
                        PlayerPrefs.SetInt("CharacterFigure1", heroData.figure);
                        break;
                    case 102:
                        PlayerPrefs.SetInt("CharacterLevel2", heroData.level);
                        PlayerPrefs.SetInt("CharacterFigure2", heroData.figure);
                        break;
                    case 103:
                        PlayerPrefs.SetInt("CharacterLevel3", heroData.level);
                        PlayerPrefs.SetInt("CharacterFigure3", heroData.figure);
                        break;
                }
            }

            // Sent after every PlayerPrefs write so receivers on the character panel or its
            // parents read the new values; a missing receiver is not an error.
            panelCharacter.SendMessageUpwards("ReadLocalData", SendMessageOptions.DontRequireReceiver);

        }
        else
        {
            print("数据获取失败");


            panelPhoneRegister.SetActive(false);
            panelLogin.SetActive(true);

            // With the session cleared, the next Start shows the login panel instead of reusing
            // the stale session.
            PlayerPrefs.SetString("local session", string.Empty);
        }
    }





    IEnumerator LoadScene()
    {
        // The real-time wait ignores Time.timeScale and gives the fade half a second before the
        // play scene loads.
        yield return new WaitForSecondsRealtime(0.5f);
        SceneManager.LoadScene("[PlayScene]");
    }


	void PressButtonSFX()
	{
		if(_AM != null)
		{
			_AM.PlaySFX("ButtonSFX",1);

		}
	}


	void InitUI()
	{
        btnGuestLogin.onClick.AddListener(()=>
		{
            GuestRegister();
        });

        btnPhoneRegister.onClick.AddListener(()=>
        {
            panelLogin.SetActive(false);
            panelPhoneRegister.SetActive(true);
        });

        btnInputPhoneBack.onClick.AddListener(()=>
        {
            panelPhoneRegister.SetActive(false);
            panelLogin.SetActive(true);
        });

        btnGetVerifyCode.onClick.AddListener(()=>
        {
            GetVerifyCode();
        });

        btnConfirmMobile.onClick.AddListener(()=>
        {
            LoginWithVerifyCode();
        });


		btnStart.onClick.AddListener(()=>
		{
			PressButtonSFX();
			// The fade image goes under canvas with its local layout kept, and the scene loads
			// after the coroutine delay.
			Instantiate(imgFadeIn, canvas, false);
			_fade.FadeOut();
			StartCoroutine(LoadScene());
		});


        btnCharacter.onClick.AddListener(()=>
		{
			PressButtonSFX();
            panelMain.SetActive(false);
			panelCharacter.SetActive(true);
			// FindChild looks only at direct children of the character panel for one named
			// Character.
			panelCharacter.GetComponent<RectTransform>().FindChild("Character").gameObject.SetActive(true);
		});


        btnSetting.onClick.AddListener(()=>
		{
			panelSetting.SetActive(true);
		});


        btnSettingBack.onClick.AddListener(()=>
		{
			panelSetting.SetActive(false);
		});


        // Clearing all four keys makes the next Start find no session and show login.
        btnLogout.onClick.AddListener(()=>
        {
            PlayerPrefs.SetString("local username", string.Empty);
            PlayerPrefs.SetString("local password", string.Empty);
            PlayerPrefs.SetString("local mobile", string.Empty);
            PlayerPrefs.SetString("local session", string.Empty);
            panelSetting.SetActive(false);
            panelMain.SetActive(false);
            panelLogin.SetActive(true);
        });

    }


    void SCREENSETTING()
    {
        // Passing false keeps the prefab's local position and scale relative to canvas instead of
        // its world placement.
        Instantiate(imgFadeOut, canvas, false);
	
	}


    public void SelectCharacter()
    {
        // Copies the first five entries of currentStage into figure slots 1 to 5, so currentStage
        // needs at least five entries; main data fills only slots 1 to 3.
        PlayerPrefs.SetInt("CharacterFigure1", CharacterSelect.Instance.currentStage[0]);//0角色1
        PlayerPrefs.SetInt("CharacterFigure2", CharacterSelect.Instance.currentStage[1]);//1角色2
        PlayerPrefs.SetInt("CharacterFigure3", CharacterSelect.Instance.currentStage[2]);//2角色3
        PlayerPrefs.SetInt("CharacterFigure4", CharacterSelect.Instance.currentStage[3]);//3角色4
        PlayerPrefs.SetInt("CharacterFigure5", CharacterSelect.Instance.currentStage[4]);//4角色5
    }
}
