/*
 * Runs the main menu. Start records the day of the year, creates two audio sources on the main
 * camera, sets up and loads saved data through the Save_score reference, sets the three settings
 * indicators and hides the settings and quit panels. Each frame, Update handles Escape, then casts
 * a ray from the UI camera on a left click and picks an action by the name of the object it hits.
 * Actions include toggling panels, changing preferences, loading a scene or quitting. The public
 * methods repeat these actions as button callbacks, and PlayerPrefs holds the state shared with
 * the save object and the loaded scenes.
 */
using UnityEngine;
using System.Collections;

public class menu_script : MonoBehaviour {
    public Save_score saves;
    private GameObject UI_target;
    public GameObject SettingsMenu;
    public GameObject QuitMenu;
    public GameObject HouseAds;
    public UISprite yourSprite;
    /// <summary>
    /// S1, S2 and S3 are the indicators that SetSettingsButtons shows or hides by alpha: S1 for
    /// HighQualityCars, S2 for MuteSound, S3 for MuteMusic.
    /// </summary>
    public GameObject S1;
    public GameObject S2;
    public GameObject S3;
    public AudioClip ClickSound;
    public AudioClip TransitionSound;
    /// <summary>
    /// Start replaces both sources with new ones built by SetUpEngineAudioSource, so any value
    /// assigned in the inspector is overwritten.
    /// </summary>
    public AudioSource ClickSoundSource;
    public AudioSource TransitionSoundSource;
    
    /// <summary>
    /// Each call adds a new AudioSource to the main camera's object, so Start leaves two there, and
    /// Camera.main must exist. The source plays at once only when looping; otherwise it is just set
    /// up and later played with PlayOneShot.
    /// </summary>
    AudioSource SetUpEngineAudioSource(AudioClip clip, float vol = 0.5F, bool lp = false) {
        AudioSource newAudio = Camera.main.gameObject.AddComponent<AudioSource>();
        newAudio.clip = clip;
        newAudio.volume = vol;
        newAudio.loop = lp;
        if(lp)
            newAudio.Play();
        // must set the minDistance and dopplerLevel
        // for the 3D sound to work properly
        newAudio.minDistance = 5;
        newAudio.dopplerLevel = 0;

        return newAudio;
    }
    
	void Start () {
        // DayOfYear ranges from 1 to 366.
        PlayerPrefs.SetInt("currentdayofyear" , System.DateTime.Now.DayOfYear);
        ClickSoundSource = SetUpEngineAudioSource(ClickSound, 0.5F, false);
        TransitionSoundSource = SetUpEngineAudioSource(TransitionSound, 0.5F, false);
        // SetSAVES must run before the indicators are set, because it resets MuteSound and
        // MuteMusic to 0; indicators 2 and 3 therefore start transparent, while HighQualityCars
        // keeps its stored value.
        SetSAVES();
        SetSettingsButtons(1);
        SetSettingsButtons(2);
        SetSettingsButtons(3);
        SettingsMenu.SetActive(false);
        QuitMenu.SetActive(false);
        // GameObject.Find searches active objects only, so this relies on MoneyLabel being active
        // after the two panels above are hidden.
        GameObject MoneyLabel = GameObject.Find("MoneyLabel");
        MoneyLabel.GetComponent<UILabel>().text = saves.Money.ToString();
        
        // A missing key reads as 0, so FirstLogin stays visible until the flag has been set to 1.
        if (PlayerPrefs.GetInt("LoginGooglePlus") == 1)
        {
            GameObject FirstLogin = GameObject.Find("FirstLogin");
            FirstLogin.SetActive(false);
        }
        
        
        // The house ad panel appears two seconds after the menu starts; PlayGame hides it again.
        StartCoroutine(waitThenLoadHouseAd());
	}
    void SetSAVES()
    {

        
        // The key works as a first-run marker: any value other than 5, including the 0 returned
        // when it is missing, runs assign_vars once, and storing 5 makes later starts skip it.
        if (PlayerPrefs.GetInt("SAVEHERE") != 5)
        {
            PlayerPrefs.SetInt("SAVEHERE", 5);
            Debug.Log("New save!");
            saves.assign_vars();
        }


        // Both mute flags and the global volume are reset on every menu start, so mute choices do
        // not last beyond the menu being loaded again.
        PlayerPrefs.SetInt("MuteSound", 0);
        PlayerPrefs.SetInt("MuteMusic", 0);
        
        AudioListener.volume = 1;
        

        // load_game runs on every start, after assign_vars on a first run, and is followed by
        // save_on_android.
        saves.load_game();
        saves.save_on_android();
    }

    
	void Update () {

        // Escape steps back one level: it closes settings if open, else closes the quit dialog,
        // else opens it; BackButton and Back() follow the same order.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ClickSoundSource.PlayOneShot(ClickSound);
             if (SettingsMenu.activeSelf)
                {
                    SettingsMenu.SetActive(false);
                }
             else if (QuitMenu.activeSelf)
             {
                QuitMenu.SetActive(false);
             }
                else
                {
                    QuitMenu.SetActive(true);
                }
        }

        // The UI camera is looked up by name every frame, but hit tests only run on the frame the
        // left button goes down.
        Camera camera = GameObject.Find("UICamera").camera;
        RaycastHit hit;
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);

        if (Input.GetMouseButtonDown(0) &&
            Physics.Raycast(ray, out hit))
        {
            if(hit.transform.name == "sound_btn")
            {
                ClickSoundSource.PlayOneShot(ClickSound);
                saves.sound_fun();
            }
            if (hit.transform.name == "play_btn")
            {
                ClickSoundSource.PlayOneShot(ClickSound);
                if(SettingsMenu.activeSelf)
                {
                    SettingsMenu.SetActive(false);
                }
                TransitionSoundSource.PlayOneShot(TransitionSound);
                // Stores 1 under LoadSceneNumber, then loads LoadingScene additively; the shop
                // path stores 6 instead.
                PlayerPrefs.SetInt("LoadSceneNumber", 1);
                StartCoroutine(LoadingLevel("LoadingScene"));
            }

             if(hit.transform.name == "more_btn")
            {
                ClickSoundSource.PlayOneShot(ClickSound);
                saves.more_games_fun();
            }
             if (hit.transform.name == "Settings_Btn")
            {
                ClickSoundSource.PlayOneShot(ClickSound);
                if (!SettingsMenu.activeSelf)
                {
                    SettingsMenu.SetActive(true);
                    GameObject MoneyLabel = GameObject.Find("MoneyLabel");
                    MoneyLabel.GetComponent<UILabel>().text = saves.Money.ToString();
                }
                else
                {
                    SettingsMenu.SetActive(false);
                }
            }
             if(hit.transform.name == "Like_btn")
             {
                 ClickSoundSource.PlayOneShot(ClickSound);
                 // The 100 money reward is given only on the first press, guarded by the
                 // LikedOnFacebook flag.
                 Application.OpenURL("https://www.facebook.com/ExampleGameStudio/");
                 if (PlayerPrefs.GetInt("LikedOnFacebook") == 0)
                 {
                     PlayerPrefs.SetInt("LikedOnFacebook", 1);
                     saves.AddMoney(100);
                 }
             }

             if (hit.transform.name == "BackButton")
             {
                 ClickSoundSource.PlayOneShot(ClickSound);
                 if (SettingsMenu.activeSelf)
                 {
                     SettingsMenu.SetActive(false);
                 }
                 else if (QuitMenu.activeSelf)
                 {
                     QuitMenu.SetActive(false);
                 }
                 else
                 {
                     QuitMenu.SetActive(true);
                 }
             }

             if (hit.transform.name == "Shop_btn")
             {
                 ClickSoundSource.PlayOneShot(ClickSound);
                 TransitionSoundSource.PlayOneShot(TransitionSound);
                 SettingsMenu.SetActive(false);
                 PlayerPrefs.SetInt("LoadSceneNumber", 6);
                 StartCoroutine(LoadingLevel("LoadingScene"));
             }

              // The quit buttons respond only while the quit panel is active; QuitYes plays no
              // click because the application exits.
              if (QuitMenu.activeSelf)
              {
                  if (hit.transform.name == "QuitNo")
                  {
                      ClickSoundSource.PlayOneShot(ClickSound);
                      QuitMenu.SetActive(false);
                  }
                  if (hit.transform.name == "QuitYes")
                  {
                      Application.Quit();
                  }
              }

              // Each settings toggle flips a 0/1 preference and then updates its indicator by
              // number, and responds only while the settings panel is open.
              if(SettingsMenu.activeSelf)
              {
                  if (hit.transform.name == "QualityButton")
                  {
                      
                      ClickSoundSource.PlayOneShot(ClickSound);
                      if (PlayerPrefs.GetInt("HighQualityCars") == 1)
                      {
                          PlayerPrefs.SetInt("HighQualityCars", 0);
                        
                      }
                      else
                      {
                          PlayerPrefs.SetInt("HighQualityCars", 1);
                      }
                      SetSettingsButtons(1);
                  }
                 if (hit.transform.name == "MuteSound")
                 {
                    
                     // Muting sets AudioListener.volume to 0, which silences all audio, so the
                     // click is played only when unmuting, after the volume is back at 1.
                     if (PlayerPrefs.GetInt("MuteSound") == 1)
                     {
                         PlayerPrefs.SetInt("MuteSound", 0);
                         AudioListener.volume = 1;
                         ClickSoundSource.PlayOneShot(ClickSound);
                     }
                     else
                     {
                         PlayerPrefs.SetInt("MuteSound", 1);
                         AudioListener.volume = 0;
                     }
                     SetSettingsButtons(2);
                 }

                 if (hit.transform.name == "MuteMusic")
                 {
                     
                     // Only the preference and its indicator change here; no audio source is
                     // touched.
                     if (PlayerPrefs.GetInt("MuteMusic") == 1)
                     {
                         PlayerPrefs.SetInt("MuteMusic", 0);

                     }
                     else
                     {
                         PlayerPrefs.SetInt("MuteMusic", 1);

                     }
                     ClickSoundSource.PlayOneShot(ClickSound);
                     SetSettingsButtons(3);
                 }
              }
              

        }

	}
    
    IEnumerator waitThenLoadHouseAd()
    {
        yield return new WaitForSeconds(2);
        HouseAds.SetActive(true);
    }

    /// <summary>
    /// Button version of play: it hides the ad, closes settings and loads CustomizeMenu through
    /// LoadScreen, instead of the additive LoadingScene path the raycast handler uses.
    /// </summary>
    public void PlayGame()
    {
        HouseAds.SetActive(false);
        ClickSoundSource.PlayOneShot(ClickSound);
        if (SettingsMenu.activeSelf)
        {
            SettingsMenu.SetActive(false);
        }
        PlayerPrefs.SetInt("LoadSceneNumber", 1);
        LoadScreen.LoadLevel("CustomizeMenu", string.Empty);

    }
    
    public void MoreGames()
    {
        ClickSoundSource.PlayOneShot(ClickSound);
        saves.more_games_fun();
    }
    
    /// <summary>
    /// Button version of the shop action; it stores 6 under LoadSceneNumber and loads Shop through
    /// LoadScreen.
    /// </summary>
    public void Shop()
    {
        ClickSoundSource.PlayOneShot(ClickSound);
        TransitionSoundSource.PlayOneShot(TransitionSound);
        SettingsMenu.SetActive(false);
        PlayerPrefs.SetInt("LoadSceneNumber", 6);
        LoadScreen.LoadLevel("Shop", string.Empty);
    }
    
    /// <summary>
    /// The money label is refreshed each time the panel opens, since AddMoney may have changed the
    /// balance.
    /// </summary>
    public void Settings()
    {
        ClickSoundSource.PlayOneShot(ClickSound);
        if (!SettingsMenu.activeSelf)
        {
            SettingsMenu.SetActive(true);
            GameObject MoneyLabel = GameObject.Find("MoneyLabel");
            MoneyLabel.GetComponent<UILabel>().text = saves.Money.ToString();
        }
        else
        {
            SettingsMenu.SetActive(false);
        }
    }
    
    /// <summary>
    /// Same as the raycast Like_btn handler: it opens the page, and the reward is given once per
    /// LikedOnFacebook flag.
    /// </summary>
    public void Like()
    {
        ClickSoundSource.PlayOneShot(ClickSound);
        Application.OpenURL("https://www.facebook.com/ExampleGameStudio");
        if (PlayerPrefs.GetInt("LikedOnFacebook") == 0)
        {
            PlayerPrefs.SetInt("LikedOnFacebook", 1);
            saves.AddMoney(100);
        }
    }

    public void Back()
    {
        
        ClickSoundSource.PlayOneShot(ClickSound);
        if (SettingsMenu.activeSelf)
        {
            SettingsMenu.SetActive(false);
        }
        else if (QuitMenu.activeSelf)
        {
            QuitMenu.SetActive(false);
        }
        else
        {
            QuitMenu.SetActive(true);
        }
    }
    
    public void QuitNo()
    {
        ClickSoundSource.PlayOneShot(ClickSound);
        QuitMenu.SetActive(false);
    }
    
    public void QuitYes()
    {
        Application.Quit();
    }

    /// <summary>
    /// num picks one indicator: 1 for S1/HighQualityCars, 2 for S2/MuteSound, 3 for S3/MuteMusic.
    /// Alpha becomes 1 when the preference is 1 and 0 when it is 0. A stored value other than 0 or
    /// 1, or a num outside 1 to 3, leaves every colour unchanged; for example, num 2 with MuteSound
    /// 1 makes S2 fully opaque.
    /// </summary>
    void SetSettingsButtons(int num)
    {
        Color NewColor;
        if (PlayerPrefs.GetInt("HighQualityCars") == 1 && num == 1)
        {
             // Color is a struct returned by a property, so it is copied, changed and assigned
             // back; setting .a on the property directly would not compile.
             NewColor = S1.GetComponent<UITexture>().color;
            NewColor.a = 1;
            S1.GetComponent<UITexture>().color = NewColor;
        }
        else if (PlayerPrefs.GetInt("HighQualityCars") == 0 && num == 1)
        {
             NewColor = S1.GetComponent<UITexture>().color;
            NewColor.a = 0;
            S1.GetComponent<UITexture>().color = NewColor;
        }


        if (PlayerPrefs.GetInt("MuteSound") == 1 && num == 2)
        {
            NewColor = S2.GetComponent<UITexture>().color;
            NewColor.a = 1;
            S2.GetComponent<UITexture>().color = NewColor;
        }
        else if (PlayerPrefs.GetInt("MuteSound") == 0 && num == 2)
        {
            NewColor = S2.GetComponent<UITexture>().color;
            NewColor.a = 0;
            S2.GetComponent<UITexture>().color = NewColor;
        }

        if (PlayerPrefs.GetInt("MuteMusic") == 1 && num == 3)
        {
            NewColor = S3.GetComponent<UITexture>().color;
            NewColor.a = 1;
            S3.GetComponent<UITexture>().color = NewColor;
        }
        else if (PlayerPrefs.GetInt("MuteMusic") == 0 && num == 3)
        {
            NewColor = S3.GetComponent<UITexture>().color;
            NewColor.a = 0;
            S3.GetComponent<UITexture>().color = NewColor;
        }
    }
    
    /// <summary>
    /// The additive load keeps the menu's objects loaded alongside the new scene, and the log line
    /// runs once the async operation completes.
    /// </summary>
    private IEnumerator LoadingLevel(string Name)
    {
        AsyncOperation async = Application.LoadLevelAdditiveAsync(Name);
        yield return async;
        Debug.Log("Loading complete");

    }
}
