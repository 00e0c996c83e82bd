/*
 * Runs the main scene. Stats are loaded from PlayerPrefs and shown next to the in-game date from a
 * TimeFlow on the same object. Each Increase method raises one stat and plays a clip, a line and a
 * character sprite. The turn-end button works only while the month is 7, and JoinShowMeTheVibe
 * saves the stats and date, stops the clock and loads Stage1. Two coroutines run for the object's
 * lifetime: one keeps the BGM in step with isBgmOn, the other shows a new tip every five seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {
    public GameObject panelOption;
    public GameObject slider;
    public AudioSource bgmPlayer;      // BGM
    public AudioClip[] audioClips;      // 0:자신감 1:짬 2:에에 3:바이브
    public Sprite[] sprCharacter;       // 0:자신감 1:표정추가 2:짬 3:표정추가 4:바이브 5:표정추가
    /// <summary>
    /// Index of the sprite last shown; the Increase methods compare against it so repeated presses
    /// of the same stat alternate between that stat's two sprites.
    /// </summary>
    public int sprNumber;               // 스프라이트 넘버 확인
    public Image imgCharacter;          // 캐릭터 이미지
    public Text textMonth;              // 월
    public Text textDay;                // 일
    public Text textTurn;               // 턴
    public Text textJjam;               // 짬 점수
    public Text textVibe;               // 바이브 점수
    public Text textLaugh;              // 에e 점수
    public Text textConfidence;         // 자신감 점수
    public Text textSentence;           // 로그창
    public Text textTip;                // TIP
    public Button buttonTurnEnd;        // 턴 넘기기 버튼
    /// <summary>
    /// When true, each Increase method adds 3 instead of 1.
    /// </summary>
    public bool isBoosterOn;            // 100% 추가 증가
    public bool isBgmOn;                // BGM 플레이 여부
    public bool isPanelOptionOn;        // 옵션 패널 여부
    
    // Status
    public int jjam;                    // 짬
    public int vibe;                    // 바이브
    public int laugh;                   // 에x3
    public int confidence;              // 자신감
    string[] sentences;                 // 문장 셋
    string[] tips;                      // 팁
    /// <summary>
    /// Assigned in Awake, so it stays null until a GameManager has woken and then refers to the
    /// most recent one.
    /// </summary>
    public static GameManager instance = null;

    void Awake()                        // 인스턴싱
    {
        instance = this;
    }

    /// <summary>
    /// SentenceInitialize must run before TipChange starts, because the coroutine indexes tips in
    /// its first step before any yield.
    /// </summary>
    void Start()
    {
        SentenceInitialize();
        LoadStat();
        StartCoroutine(BGMPlay());
        StartCoroutine(TipChange());

        // 음량 불러오기
        if(PlayerPrefs.GetFloat("Volume") != 0)
        {
            slider.GetComponent<Slider>().value = PlayerPrefs.GetFloat("Volume");
        }
    }

    void Update()
    {
        // Runs every frame, but only while the active scene is Main. The texts and the button
        // therefore follow TimeFlow without any change events.
        if(SceneManager.GetActiveScene().name == "Main")
        {
            JoinEnableShowMeTheVibe();
            DisplayStat();
            DisplayTime();
        }
    }

    void DisplayTime()
    {
        textMonth.text = GetComponent<TimeFlow>().month + "월";
        textDay.text = GetComponent<TimeFlow>().day + "일";
        textTurn.text = "쇼미더바이브 " + GetComponent<TimeFlow>().year + " 참가!";
    }

    void DisplayStat()
    {
        textJjam.text = "짬 : " + jjam;
        textVibe.text = "바이브 : " + vibe;
        textLaugh.text = "에~ : " + laugh;
        textConfidence.text = "자신감 : " + confidence;
    }

    void JoinEnableShowMeTheVibe()
    {
        // Colour and enabled state change together: with enabled set to false the Button ignores
        // clicks, and the gray tint shows that it is off.
        if(GetComponent<TimeFlow>().month == 7)
        {
            buttonTurnEnd.gameObject.GetComponent<Image>().color = new Color32(255,253,199,255);
            buttonTurnEnd.enabled = true;
        }
        else
        {
            buttonTurnEnd.gameObject.GetComponent<Image>().color = Color.gray;
            buttonTurnEnd.enabled = false;
        }
    }

    private void SentenceInitialize()   // 문장 초기화
    {
        sentences = new string[4];
        sentences[0] = "짬에서 나오는 봐이브가 있을 거에요";
        sentences[1] = "허리부러질라↗구웃~";
        sentences[2] = "에에에에에~";
        sentences[3] = "헣헣헣흐";

        tips = new string[10];
        tips[0] = "Tip : 쇼미더바이브는 7월에만 참가 가능합니다.";
        tips[1] = "Tip : 2차예선부턴 난이도가 높으니 포기하지마세요!";
        tips[2] = "Tip : 심사위원이 바운스를 타면 합격하기 쉽습니다.";
        tips[3] = "Tip : 3차의 원썬 디스곡은 진심이 아니라고 합니다.";
        tips[4] = "Tip : 3차 디스곡 원작자는 원썬을 존경합니다.";
        tips[5] = "Tip : 3차 디스곡 원작자는 랩을 잘 모릅니다.";
        tips[6] = "Tip : 우측의 옵션 아이콘에서 초기화가 가능합니다.";
        tips[7] = "Tip : 음원은 원썬 형님의 동의 하에 사용되었습니다.";
        tips[8] = "Tip : 이 게임은 원썬 형님 이외에는 모두 허구입니다.";
        tips[9] = "사용된 실제 음원은 원썬 형님의 K.I.R, 들이대입니다.";
    }

    /// <summary>
    /// Example: with the booster off, jjam goes from 100 to 101. Repeated presses show sprite 2, 3,
    /// 2, 3 because sprNumber records which one is on screen.
    /// </summary>
    public void IncreaseJjam()           // 짬
    {  
        if(isBoosterOn)
        {
            jjam += 3;
        }
        else
        {
            jjam += 1;
        }

        GetComponent<AudioSource>().PlayOneShot(audioClips[1]);
        textSentence.text = sentences[0];

        if(sprNumber == 2)
        {
            imgCharacter.sprite = sprCharacter[3];
            sprNumber = 3;
        }
        else
        {
            imgCharacter.sprite = sprCharacter[2];
            sprNumber = 2;
        }
    }

    public void IncreaseVibe()          // 바이브
    {
        if(isBoosterOn)
        {
            vibe += 3;
        }
        else
        {
            vibe += 1;
        }

        GetComponent<AudioSource>().PlayOneShot(audioClips[3]);
        textSentence.text = sentences[1];

        if(sprNumber == 4)
        {
            imgCharacter.sprite = sprCharacter[5];
            sprNumber = 5;
        }
        else
        {
            imgCharacter.sprite = sprCharacter[4];
            sprNumber = 4;
        }
    }

    public void IncreaseLaugh()         // 에
    {
        if (isBoosterOn)
        {
            laugh += 3;
        }
        else
        {
            laugh += 1;
        }

        GetComponent<AudioSource>().PlayOneShot(audioClips[2]);
        textSentence.text = sentences[2];

        if(sprNumber == 0)
        {
            imgCharacter.sprite = sprCharacter[5];
            sprNumber = 1;
        }
        else
        {
            imgCharacter.sprite = sprCharacter[4];
            sprNumber = 0;
        }
    }

    public void IncreaseConfidence()    // 자신감
    {
        if (isBoosterOn)
        {
            confidence += 3;
        }
        else
        {
            confidence += 1;
        }

        GetComponent<AudioSource>().PlayOneShot(audioClips[0]);
        textSentence.text = sentences[3];

        if(sprNumber == 0)
        {
            imgCharacter.sprite = sprCharacter[1];
            sprNumber = 1;
        }
        else
        {
            imgCharacter.sprite = sprCharacter[0];
            sprNumber = 0;
        }
    }

    private void LoadStat()             // 꺼냄
    {
        // A stored 0 counts as missing, because GetInt returns 0 for absent keys. The field then
        // keeps its Inspector value, so a stat saved as exactly 0 is not loaded back.
        if (PlayerPrefs.GetInt("jjam") != 0)
        {
            jjam = PlayerPrefs.GetInt("jjam");
        }

        if (PlayerPrefs.GetInt("vibe") != 0)
        {
            vibe = PlayerPrefs.GetInt("vibe");
        }

        if (PlayerPrefs.GetInt("laugh") != 0)
        {
            laugh = PlayerPrefs.GetInt("laugh");
        }

        if (PlayerPrefs.GetInt("confidence") != 0)
        {
            confidence = PlayerPrefs.GetInt("confidence");
        }
    }

    /// <summary>
    /// The stats go to the same keys LoadStat reads, which StageManager also sums as its stat. The
    /// date goes to the keys TimeFlow.LoadTime reads. isTimeStop is set so the TimeFlow coroutine
    /// stops adding days.
    /// </summary>
    public void JoinShowMeTheVibe()         // 넣음 
    {
        PlayerPrefs.SetInt("jjam", jjam);
        PlayerPrefs.SetInt("vibe", vibe);
        PlayerPrefs.SetInt("laugh", laugh);
        PlayerPrefs.SetInt("confidence", confidence);
        PlayerPrefs.SetInt("year", GetComponent<TimeFlow>().year);
        PlayerPrefs.SetInt("month", GetComponent<TimeFlow>().month);
        PlayerPrefs.SetInt("day", GetComponent<TimeFlow>().day);
        GetComponent<TimeFlow>().isTimeStop = true;
        SceneManager.LoadScene("Stage1");
    }

    /// <summary>
    /// Polls every frame instead of reacting to toggles. In Main, the BGM restarts whenever it has
    /// stopped while isBgmOn is true, and Stop is called each frame while it is false. In other
    /// scenes the player is left as it is.
    /// </summary>
    IEnumerator BGMPlay()
    {
        while(true)
        {
            if(SceneManager.GetActiveScene().name == "Main")
            {
                if (isBgmOn)
                {
                    if (!bgmPlayer.isPlaying)
                    {
                        bgmPlayer.Play();
                    }
                }
                else
                {
                    bgmPlayer.Stop();
                }
            }
            yield return null;
        }
    }

    IEnumerator TipChange()
    {
        while(true)
        {
            // The int overload of Random.Range excludes the upper bound, so i runs from 0 to 9
            // across the ten tips. The same tip can be picked twice in a row.
            int i = Random.Range(0, tips.Length);
            textTip.text = tips[i];
            yield return new WaitForSeconds(5f);
        }
    }

    public void OptionOn()
    {
        // The flag and the panel's active state are kept together, so OptionOn and OptionOff skip
        // the SetActive call when the panel is already in the requested state.
        if(!isPanelOptionOn)
        {
            isPanelOptionOn = true;
            panelOption.SetActive(isPanelOptionOn);
        }
    }

    public void OptionOff()
    {
        if(isPanelOptionOn)
        {
            isPanelOptionOn = false;
            panelOption.SetActive(isPanelOptionOn);
        }
    }

    /// <summary>
    /// Applies the slider value to the BGM player and saves it under the Volume key that Start
    /// reads back.
    /// </summary>
    public void VolumeChange()
    {
        bgmPlayer.volume = slider.GetComponent<Slider>().value;
        PlayerPrefs.SetFloat("Volume", slider.GetComponent<Slider>().value);
    }
}
