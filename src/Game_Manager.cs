/*
 * Runs the level loop as a scene-wide singleton. CreateMission turns a level string into target
 * blocks that drop into place. Update fades those targets and removes any that leave the screen.
 * CheckCannonBallList and CheckTargetList then choose between GotoLost and GotoWin, and GotoWin
 * advances the level and chains tweens back into CreateMission. The target lists, game state and
 * time scale are shared with UIManager, CannonManager and DataManager through their static
 * instances.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Rendering;
using System.Text.RegularExpressions;


// gamemanager
public class Game_Manager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so other objects can use it from Start onward.
	/// </summary>
	public static Game_Manager _inst;
	public GameObject GameObjectParent;

	public Camera MainCamera;
    public AudioClip sound1;
    /// <summary>
    /// Throttle for CreateSound: Update lowers it every frame, and a sound plays only once it is at
    /// or below zero.
    /// </summary>
    float SoundProtectTime;

	public GameState NowGameState;

	public GameObject Ga_CreateMission;
	/// <summary>
	/// Seconds until another interstitial ad may show. Update counts it down, and it is reset from
	/// DataManager.AdsCDTime when an ad shows.
	/// </summary>
	public float InterstitialAdCDTime;
    public int NowBest;

	public GameObject TargetParent;
	public int CannonBallNumber;
	/// <summary>
	/// The level is written Big_Small, and Small runs 1 to 4 within each Big level.
	/// </summary>
	public int Mission_Big_Number;
	public int Mission_Small_Number;


	public GameObject Floor;
	public GameObject Wall;
	public GameObject Ceiling;
	public GameObject CubePiece;
	public GameObject DeltaPiece;
	public enum AppsFlyerType
    {
        InterstitialAd = 1,
        RewardVideo = 2
    }


	public List<GameObject> EffectList = new List<GameObject>();
	public List<GameObject> TargetPrefab = new List<GameObject>();
	/// <summary>
	/// Spawned target roots. TargetRigidbodyList holds the Rigidbody found under each one, and both
	/// lists are cleared together.
	/// </summary>
	public List<GameObject> MissionTargetList = new List<GameObject>();
	public List<Rigidbody> TargetRigidbodyList = new List<Rigidbody>();
	/// <summary>
	/// Destroyed balls stay in this list until ClearAllGameObject; CheckCannonBallList skips them
	/// with its null check.
	/// </summary>
	public List<GameObject> CannonBallList = new List<GameObject>();

	void Awake()
	{
		_inst = this;
	}

    /// <summary>
    /// True only for an optional sign followed by digits: "12" and "-3" match, while "1.5" and ""
    /// do not.
    /// </summary>
    public static bool IsInt(string value)
    {
        return Regex.IsMatch(value, @"^[+-]?\d+$");
    }

	void Start()
	{
        // The cast truncates, so the index is 0 to 5. An index past the end of the notice list
        // falls back to 0.
        int r_text = (int)UnityEngine.Random.Range(0f, 5.99f);
        if (r_text >= DataManager._inst.NoticeContent.Count)
        {
            r_text = 0;
        }
        string NoticeText = DataManager._inst.NoticeContent[r_text];
        Debug.Log("通知消息：" + NoticeText);
        LocalNotificationManager._inst.SetNotificationMessage(NoticeText, DataManager._inst.NoticeHour, DataManager._inst.NoticeMinute, DataManager._inst.NoticeSecond, true);

        // Data and UI start after the notification is scheduled, and the game begins in Look
        // state.
        DataManager._inst._Start();
        UIManager._inst._Start();

        NowGameState = GameState.Look;
	}



    public void CreateSound()
    {
        // A Sound setting of 0 means muted.
        if (DataManager._inst.SaveData.Sound == 0)
        {
            return;
        }

        if(SoundProtectTime > 0)
        {
            return;
        }
        // Allows at most one sound per 0.05 s of scaled game time, so at fast time (scale 5) the
        // gap is shorter in real time.
        SoundProtectTime = 0.05f;
        // Each sound gets its own object and AudioSource, which AutoDestory is set to remove with
        // 1.
        GameObject ga = new GameObject("sound");
        ga.AddComponent<AudioSource>().clip = sound1;
        ga.GetComponent<AudioSource>().Play();
        ga.AddComponent<AutoDestory>().SetTime(1);
    }

    public void SetNormalTime()
    {
        // 1.3 counts as normal speed, and IsNormalTime compares against exactly this value.
        Time.timeScale = 1.3f;
    }
    public bool IsNormalTime()
    {
        if(Time.timeScale == 1.3f)
        {
            return true;
        }
        return false;
    }
    public void SetFastTime()
    {
        Time.timeScale = 5f;
    }

	void Update()
	{
        // Counts down without a floor; only whether it is above zero matters.
        SoundProtectTime -= Time.deltaTime;
        if(InterstitialAdCDTime > 0)
        {
            InterstitialAdCDTime -= Time.deltaTime;
        }

		for (int i = 0; i < TargetRigidbodyList.Count; i++)
		{
			if (TargetRigidbodyList[i])
			{
				Vector3 screen_pos = Camera.main.WorldToScreenPoint(TargetRigidbodyList[i].transform.position);


                // Targets whose parent is named 6 or 7 keep their tint.
                if (TargetRigidbodyList[i].gameObject.transform.parent.name.Equals("6") || TargetRigidbodyList[i].gameObject.transform.parent.name.Equals("7"))
				{
				}
				else
				{
                    // Fades the tint alpha toward 30/255 at about 1000 units of 255 per second.
                    // From 255, a 0.016 s frame gives 255 - 16 = 239, so the floor is reached in
                    // about 0.22 s.
                    TargetRigidbodyList[i].GetComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(100f / 255f, 100f / 255f, 100f / 255f, Mathf.Max(30f, TargetRigidbodyList[i].GetComponent<MeshRenderer>().material.GetColor("_TintColor").a * 255f - 1000.1f * Time.deltaTime) / 255f));
				}


                    // A target counts as gone when it passes the left, right or bottom edge;
                    // leaving the top does not remove it. It is then dropped from both lists and
                    // destroyed, and remaining health is rechecked, which can end the level as a
                    // win.
                    if(screen_pos.x <= 0 || screen_pos.x >= Screen.width || screen_pos.y <= 0)//画面外になった
                    {
                        GameObject ga_next = TargetRigidbodyList[i].gameObject;
                    MissionTargetList.Remove(TargetRigidbodyList[i].transform.parent.gameObject);
                    TargetRigidbodyList.Remove(TargetRigidbodyList[i]);

                        Destroy(ga_next);
				       CheckTargetList();
                    }
			}
		}
	}


	/// <summary>
	/// Counts balls still alive, since destroyed entries test false. When none are left it frees
	/// memory, resets speed and, if target health remains and no cannon shots are left, loses the
	/// level.
	/// </summary>
	public int CheckCannonBallList()
	{
		int pnumber = 0;
		for (int i = 0; i < CannonBallList.Count; i++)
		{
			if (CannonBallList[i])
			{
				pnumber++;
			}
		}
		if (pnumber <= 0 )
		{
			System.GC.Collect();
			Resources.UnloadUnusedAssets();

            UIManager._inst.TimeFast_time = 0;
			 _inst.SetNormalTime();

            // CheckTargetList calls GotoWin itself when health is zero, so this check can also end
            // the level as a win.
            if(CheckTargetList() > 0)
            {
                if(CannonManager._inst.CannonNumber <= 0)
                {
                    GotoLost();
                }
            }
        }
		return pnumber;
	}

	/// <summary>
	/// Sums remaining target health, read from each Rigidbody's object name that CreateMission
	/// sets. Targets whose parent is named 5, 6 or 7 are left out, so healths 12 and 8 plus a
	/// type-6 target give 20. A total of 0, including an empty list, calls GotoWin, which acts only
	/// while Fighting.
	/// </summary>
	public int CheckTargetList()
	{
		int pnumber = 0;
		for (int i = 0; i < TargetRigidbodyList.Count; i++)
		{
			if (TargetRigidbodyList[i])
			{
				if (TargetRigidbodyList[i].transform.parent.name.Equals("5") || TargetRigidbodyList[i].transform.parent.name.Equals("6") || TargetRigidbodyList[i].transform.parent.name.Equals("7"))
				{
					continue;
				}
                pnumber += int.Parse(TargetRigidbodyList[i].name);
            }
		}
		Debug.Log("剩余障碍物血量："+pnumber);
		if (pnumber <= 0)
        {
            UIManager._inst.TimeFast_time = 0;
            _inst.SetNormalTime();

            GotoWin();
		}
		return pnumber;
	}

	/// <summary>
	/// Snaps the camera back to its rest point and kills running tweens before starting, so shakes
	/// do not stack.
	/// </summary>
	public void CameraVibrate(int power)
	{
		GameObject gacamera = GameObject.Find("Main Camera");
		gacamera.transform.position = new Vector3(0, 1, -100);

        gacamera.transform.DOKill();

        CameraVibrate(gacamera, 0, power);
	}

	/// <summary>
	/// Each step moves the camera to its next offset in 0.005 s and then calls itself with the next
	/// step. Steps 1 to 6 alternate plus and minus with the size halving every two steps, step 7
	/// returns to rest, and step 8 stops. Range is 0.1 for any power other than 2, 3 or 4 and is
	/// then halved, so power 4 gives 0.125 and power 2 gives 0.0005.
	/// </summary>
	void CameraVibrate(GameObject camera, int type, int power)
	{
		type = type + 1;
		Vector3 Default_focalPoint = new Vector3(0, 1, -100);
		Vector3 Vibrate_DX = Vector3.zero;
		float Range = 0.1f;
		switch (power)
		{
			case 2:
			Range = 0.001f;
			break;
            case 3:
                Range = 0.005f;
                break;
			case 4:
			Range = 0.25f;
			break;
		}

		Range *= 0.5f;

		switch (type)
		{
			case 1:
			Vibrate_DX = new Vector3(Range, Range, 0);
			break;
			case 2:
			Vibrate_DX = new Vector3(-Range, -Range, 0);
			break;
			case 3:
			Vibrate_DX = new Vector3(Range*0.5f, Range * 0.5f, 0);
			break;
			case 4:
			Vibrate_DX = new Vector3(-Range * 0.5f, -Range * 0.5f, 0);
			break;
			case 5:
			Vibrate_DX = new Vector3(Range * 0.25f, Range * 0.25f, 0);
			break;
			case 6:
			Vibrate_DX = new Vector3(-Range * 0.25f, -Range * 0.25f, 0);
			break;
			case 7:
			Vibrate_DX = Vector3.zero;
			break;
			case 8:
			return;
		}
		Default_focalPoint += Vibrate_DX;
        camera.transform.DOKill();

        // The cannon image shakes by five times the camera offset.
        UIManager._inst.transform.Find("Panel/Cannon/CannonCenter/Img_Cannon").transform.DOLocalMove(Vibrate_DX * 5,0.005f);


        camera.transform.DOMove(Default_focalPoint, 0.005f).OnComplete(delegate ()
        {
            CameraVibrate(camera, type, power);
        });

	}


    /// <summary>
    /// Reports an ad view as a purchase event carrying one key, chosen by ad type, with value "1".
    /// </summary>
    public void SendMessageToAppsFlyer(AppsFlyerType appsFlyerType)
    {
        Dictionary<string, string> eventValues = new Dictionary<string, string>();
        switch (appsFlyerType)
        {
            case AppsFlyerType.InterstitialAd:
                eventValues.Add("af_InterstitialAd", "1");
                break;
            case AppsFlyerType.RewardVideo:
                eventValues.Add("af_RewardVideo", "1");
                break;
        }
        AppsFlyer.trackRichEvent("af_purchase", eventValues);
    }


    /// <summary>
    /// Spawns one effect under each of Floor's children PS1 to PS4: effect 2 for a great win,
    /// otherwise effect 1. Each one gets AutoDestory with 10.
    /// </summary>
    public void PlayWinEffect(bool Great)
    {
		for (int i = 1; i < 5; i++)
		{
            GameObject ga = Instantiate(EffectList[Great ? 2 : 1]);
            ga.transform.SetParent(Floor.transform.Find("PS" + i));
            ga.transform.localPosition = Vector3.zero;
			ga.transform.localEulerAngles = new Vector3(-90, 0, 0);
			ga.transform.localScale = Vector3.one;
			ga.AddComponent<AutoDestory>().SetTime(10f);
		}

    }


    public void GotoWin()
    {
        // Acts only in Fighting, so repeated win checks score once.
        if(NowGameState == GameState.Fighting)
        {
            UIManager._inst.ReliveNumber = 0;

            UIManager._inst.TimeFast_time = 0;
            Debug.LogError("Win!!!");
            this.NowGameState = GameState.Win;
			bool Great = false;
			// ShootNumber 2 or more gives 5 points and a great win, 1 gives 3 and 0 gives 1; a
			// negative value scores nothing.
			if (CannonManager._inst.ShootNumber >= 2)
			{
				Great = true;
                UIManager._inst.GetScore(5);
			}
			else if (CannonManager._inst.ShootNumber >= 1)
			{
				Great = false;
                UIManager._inst.GetScore(3);
			}
			else if (CannonManager._inst.ShootNumber >= 0)
			{
				Great = false;
                UIManager._inst.GetScore(1);
			}


            // After small level 4 comes the next big level at small level 1, so 3_4 becomes 4_1,
            // and the highest big level reached is saved.
            Mission_Small_Number++;
            if (Mission_Small_Number > 4)
            {
                Mission_Small_Number = 1;
                Mission_Big_Number++;

                if (Mission_Big_Number > DataManager._inst.SaveData.MaxLevel)
                {
                    DataManager._inst.SaveData.MaxLevel = Mission_Big_Number;
                    DataManager._inst.SaveSaveData();
                }
            }

            ClearAllGameObject();

            CannonManager._inst.NowCannonState = CannonState.None; 

            // Past big level 100 the saved maximum is held at 100 and the game returns to the menu
            // instead of building a level.
            if (Mission_Big_Number > 100)
            {
                DataManager._inst.SaveData.MaxLevel = 100; 
                DataManager._inst.SaveSaveData();
                UIManager._inst.BtnClick(UIManager._inst.BtnBackMenu.gameObject);
                return;
            }

            PlayWinEffect(Great);
            Wall.gameObject.SetActive(false);
            Ceiling.gameObject.SetActive(false);
			// The cannon slides 500 left over 1 s and then on to 600 over 3 s. Only then does the
			// ad show, the next level get built and the cannon return, and Fighting resumes after
			// that last 1 s tween.
			UIManager._inst.Cannon.transform.DOLocalMove(UIManager._inst.CannonBasicPos + new Vector3(-500, 0, 0), 1f).OnComplete(delegate ()
			{
				UIManager._inst.Cannon.transform.DOLocalMove(UIManager._inst.CannonBasicPos + new Vector3(-600, 0, 0), 3f).OnComplete(delegate ()
				{

					if (Game_Manager._inst.InterstitialAdCDTime <= 0f)
					{
                        Debug.Log("显示插屏");
                        Game_Manager._inst.InterstitialAdCDTime = DataManager._inst.AdsCDTime;
                        AdsManager._inst.ShowInterstitialAd();
						Game_Manager._inst.SendMessageToAppsFlyer(AppsFlyerType.InterstitialAd);
					}

                    UIManager._inst.SetImgCannol();
                    CreateMission(Mission_Big_Number + "_" + Mission_Small_Number, string.Empty, 0.1f);
					UIManager._inst.Cannon.transform.DOLocalMove(UIManager._inst.CannonBasicPos, 1f).OnComplete(delegate ()
					{
						this.NowGameState = GameState.Fighting;
                        CannonManager._inst.NowCannonState = CannonState.Stay;
                        UIManager._inst.BtnPause.gameObject.SetActive(true);
                    });
				});
			});
        }
    }

	public void GotoLost()
	{
        // Only a fight in progress can be lost, so a win already recorded blocks a later loss.
        if(NowGameState == GameState.Fighting)
        {
            Debug.LogError("Lost!!!");
            this.NowGameState = GameState.Lost;
            UIManager._inst.SetGameOverPanel();
        }
	}

	/// <summary>
	/// The name is Big_Small. The data, passed in or looked up by name, is comma-separated: field 1
	/// is the wall flag, field 2 the ceiling flag, field 3 the cannon ball count, and each later
	/// field is one target as type_health_x_y_scaleX_scaleY_rotZ.
	/// </summary>
	public void CreateMission(string mission_name, string mission_content = "", float middle_time = 0.1f)
	{
        // Wall and ceiling start at zero scale and grow below only when flagged.
        Wall.transform.localScale = Vector3.zero;
        Ceiling.transform.localScale = Vector3.zero;
        Wall.SetActive(true);
        Ceiling.SetActive(true);
        Debug.Log("mission_name:" + mission_name);

		string[] ss = mission_name.Split('_');
		Mission_Big_Number = int.Parse(ss[0]);
		Mission_Small_Number = ss.Length >= 2 ? int.Parse(ss[1]) : 0;

        // Only the first sub-level of each big level calls CannonManager.NewEX.
        if(Mission_Small_Number == 1)
		{
			CannonManager._inst.NewEX();
		}
		UIManager._inst.SetMissionName();

		for (int i = 0; i < MissionTargetList.Count; i++)
		{
			if (MissionTargetList[i].gameObject)
			{
				Destroy(MissionTargetList[i].gameObject);
			}
		}
		MissionTargetList.Clear();
		TargetRigidbodyList.Clear();

		string str = string.Empty;

		if (string.IsNullOrEmpty(mission_content))
		{
			if (DataManager._inst.MissionDataDic.ContainsKey(mission_name))
			{
				str = DataManager._inst.MissionDataDic[mission_name];
			}
			else
			{
				// An unknown name builds no targets, but CannonManager still starts at the end.
				Debug.LogError("不存在关卡数据："+ mission_name);
			}
		}
		else
		{
			str = mission_content;
		}

		if (!string.IsNullOrEmpty(str))
		{
			string[] ss2 = str.Split(',');

			if (ss2[1].Equals("1"))//wall
			{
                // Wall parts stay at zero scale while the wall grows over 1 s, then are restored
                // and placed.
                Wall.transform.Find("Wall1").transform.localScale = Vector3.zero;
                Wall.transform.Find("Wall2").transform.localScale = Vector3.zero;
                Wall.transform.DOScale(new Vector3(8.3f, 15f, 1f), 1f).OnComplete(delegate () {
                    Wall.transform.Find("Wall1").transform.localScale = Vector3.one;
                    Wall.transform.Find("Wall2").transform.localScale = Vector3.one;
                    Wall.transform.Find("Wall1").transform.localPosition = new Vector3(0,1,0);
                    Wall.transform.Find("Wall2").transform.localPosition = new Vector3(0, 2, 0);

                });
			}

			if (ss2[2].Equals("1"))//ceiling
			{
                Ceiling.transform.DOScale(new Vector3(8.16f, 5f, 1f), 1f);
            }
			CannonBallNumber = int.Parse(ss2[3]);
			for (int i = 4; i < ss2.Length; i++)
			{
				string[] ga_str = ss2[i].Split('_');
				// Type numbers are 1-based into TargetPrefab. The root is named by its type, and
				// later checks read that name back through the parent.
				GameObject ga = Instantiate(TargetPrefab[int.Parse(ga_str[0]) - 1 ]);
				MissionTargetList.Add(ga);
				// Colliders stay off while the target drops in. SetCollider also turns gravity on,
				// so gravity is switched off right after it; swapping these two lines would make
				// targets fall.
				SetCollider(ga, false);
				ga.GetComponentInChildren<Rigidbody>().useGravity = false;
				TargetRigidbodyList.Add(ga.GetComponentInChildren<Rigidbody>());
				ga.SetActive(true);
				ga.transform.SetParent(TargetParent.transform);
				ga.name = ga_str[0];

				float dx = 0.02f;
				Vector3 MB_Sca = new Vector3(float.Parse(ga_str[4], CultureInfo.InvariantCulture), float.Parse(ga_str[5], CultureInfo.InvariantCulture), 0.5f);
				ga.transform.localScale = Vector3.zero;
				ga.transform.localEulerAngles = new Vector3(0, 0, float.Parse(ga_str[6], CultureInfo.InvariantCulture));
				// Level units scale by 0.02 and then drop by 0.035, so x 10, y 50 gives (0.2,
				// 0.965). The target starts 5 units higher, and its mass is (10 - y) * 0.25, here
				// about 2.26, so lower targets are heavier.
				Vector3 MB_Pos = dx * new Vector3(float.Parse(ga_str[2], CultureInfo.InvariantCulture), float.Parse(ga_str[3], CultureInfo.InvariantCulture), 0);
				MB_Pos += new Vector3(0, -0.035f, 0);//ブロックの最大サイズを考慮して少し下げておく
				Vector3 Pos_high = MB_Pos + new Vector3(0, 5f, 0);
				ga.transform.localPosition = Pos_high;
				ga.GetComponentInChildren<Rigidbody>().mass = (10f - MB_Pos.y) * 0.25f;
				ga.GetComponentInChildren<Rigidbody>().drag = 0.01f;
				ga.GetComponentInChildren<Rigidbody>().angularDrag = 0.01f;
				// The 0.01 s scale-up waits y * middle_time, so targets appear from the bottom up,
				// and the rest of the setup runs when it finishes.
				ga.transform.DOScale(Vector3.one, 0.01f).SetDelay(MB_Pos.y * middle_time).OnComplete(delegate ()
				{

					Transform ga_next = ga.transform.Find("Mesh");
					ga_next.gameObject.layer = 13;


					// Type 1 scales its mesh, type 3 maps scale x and y onto the mesh's z and x
					// and moves it, type 4 scales the whole root, and types 6 and 7 get a fixed
					// light mass.
					switch (int.Parse(ga.name))
					{
						case 1:
							ga_next.localScale = new Vector3(ga_next.localScale.x * MB_Sca.x, ga_next.localScale.y * MB_Sca.y, ga_next.localScale.z);
							break;
						case 3:
							ga_next.localScale = new Vector3(ga_next.localScale.x * MB_Sca.y, ga_next.localScale.y, ga_next.localScale.z * MB_Sca.x);
                        ga_next.localPosition = new Vector3(-0.793f * MB_Sca.x, 0.013f * MB_Sca.y, -0.695f);
                        break;
						case 4:
                            ga.transform.localScale = MB_Sca;
                            ga_next.localPosition = new Vector3(0.407f, -0.405f, -0.695f);
                            break;
						case 6:
						case 7:
							ga.GetComponentInChildren<Rigidbody>().mass = 0.25f;
							break;
					}

				    // Numeric health above 10 is varied by up to 20% either way and truncated, so
				    // 50 becomes 40 to 60. Non-numeric values are kept as the name.
				    if(IsInt(ga_str[1]))
                    {
                        int blood = int.Parse(ga_str[1]);
                        if(blood > 10)
                        {
                            blood = (int)(blood + UnityEngine.Random.Range(-0.2f, 0.2f) * blood);
                        }
                        ga_next.name = blood.ToString();
                    }
					else
					{
						ga_next.name = ga_str[1];
					}

					if (ga_next.Find("Txt_Number"))
					{
						Text text = ga_next.Find("Txt_Number").GetComponent<Text>();
						text.text = ga_next.name;
						// The label is reparented to the root to undo its rotation and scale, then
						// put back under the mesh, so the number stays upright at a compensated
						// size.
						text.transform.SetParent(ga.transform);
						text.transform.localEulerAngles = new Vector3(0, 0, ga.transform.localEulerAngles.z * -1);
						text.transform.localScale = new Vector3(1 / ga.transform.localScale.x, 1 / ga.transform.localScale.y, 0.5f) * 0.01f;
						text.transform.SetParent(ga_next.transform);
					}

					// Targets ease into place over 1 s, and their colliders come on only once they
					// arrive.
					ga.transform.DOLocalMove(MB_Pos, 1f).SetEase(Ease.OutQuint).OnComplete(delegate ()
					{
						SetCollider(ga, true);
					});
				});

			}
		}
		CannonManager._inst._Start();
	}

    public void GetCoin(bool Big,GameObject ga)
    {
        // A big coin adds 2 and a small one adds 1, saved at once before CannonManager handles the
        // pickup.
        DataManager._inst.SaveData.Coin += Big ? 2 : 1;
        DataManager._inst.SaveSaveData();
        CannonManager._inst.GetCoin(Big,ga);
    }

	public void GetBoom(GameObject ga_boom)
	{
		// Huge drag stops the object. It is then hidden, and a 0.1 s tween to its current scale
		// serves only as a timer before it is destroyed.
		ga_boom.GetComponent<Rigidbody>().drag = 1000f;
		ga_boom.GetComponent<MeshRenderer>().enabled = false;
		ga_boom.GetComponentInChildren<Image>().enabled = false;
		ga_boom.transform.localScale = Vector3.one * 2;
		ga_boom.transform.DOScale(Vector3.one * 2, 0.1f).OnComplete(delegate ()
		{
			Destroy(ga_boom);
		});
	}

	public void ClearAllGameObject()
	{
		for (int i = 0; i < MissionTargetList.Count; i++)
		{
			if (MissionTargetList[i].gameObject)
			{
				Destroy(MissionTargetList[i].gameObject);
			}
		}
		MissionTargetList.Clear();
		TargetRigidbodyList.Clear();
		for (int i = 0; i < CannonBallList.Count; i++)
		{
			if (CannonBallList[i].gameObject)
			{
				// Velocity is zeroed first because Destroy only takes effect at the end of the
				// frame.
				CannonBallList[i].gameObject.GetComponentInChildren<Rigidbody>().velocity = Vector3.zero;
				Destroy(CannonBallList[i].gameObject);
			}
		}
		CannonBallList.Clear();
		Floor.GetComponentInChildren<Rigidbody>().velocity = Vector3.zero;
		Wall.GetComponentInChildren<Rigidbody>().velocity = Vector3.zero;
		Ceiling.GetComponentInChildren<Rigidbody>().velocity = Vector3.zero;
	}
	/// <summary>
	/// Moves each target's first MeshRenderer object to layer 10.
	/// </summary>
	public void SetAllCollider()
	{
		for (int i = 0; i < MissionTargetList.Count; i++)
		{
			if (MissionTargetList[i])
			{
				if (MissionTargetList[i].gameObject.GetComponentInChildren<MeshRenderer>())
				{
					MissionTargetList[i].gameObject.GetComponentInChildren<MeshRenderer>().gameObject.layer = 10;
				}
			}
		}
	}
	/// <summary>
	/// Toggles the first collider of each kind found under ga. Gravity is turned on whatever on_off
	/// is.
	/// </summary>
	public void SetCollider(GameObject ga, bool on_off)
	{
		if (ga.GetComponentInChildren<BoxCollider>())
		{
			ga.GetComponentInChildren<BoxCollider>().enabled = on_off;
		}
		if (ga.GetComponentInChildren<CapsuleCollider>())
		{
			ga.GetComponentInChildren<CapsuleCollider>().enabled = on_off;
		}
		if (ga.GetComponentInChildren<SphereCollider>())
		{
			ga.GetComponentInChildren<SphereCollider>().enabled = on_off;
		}
		if (ga.GetComponentInChildren<MeshCollider>())
		{
			ga.GetComponentInChildren<MeshCollider>().enabled = on_off;
		}
		if (ga.GetComponentInChildren<Rigidbody>())
		{
			ga.GetComponentInChildren<Rigidbody>().useGravity = true;
		}
	}

}
