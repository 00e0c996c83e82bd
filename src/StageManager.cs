/*
 * Runs one audition stage, with the stage identified by the active scene name (Stage1 to Stage4).
 * Start loads that stage's background sprites, finds its UI objects by exact name and draws a
 * random pass line. Each Bounce press adds points sized by the stage and flips the background
 * pose. Update judges once the sound source stops: if bounce plus the saved stat total reaches the
 * pass line, the next scene loads; otherwise the screen fades to black and returns to Main. In
 * Stage3, a second clip must first have been started by SongEndThird before SongEnd is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageManager : MonoBehaviour {
    AudioSource aSource;
    Sprite[] sprs;
    Text textStage;
    Text textPass;
    Image imgBg;
    int passLine;
    int random;
    /// <summary>
    /// Sum of the four stats saved by GameManager.JoinShowMeTheVibe, read once in PassCalculation.
    /// </summary>
    int stat;
    /// <summary>
    /// Points earned from Bounce presses in this stage; added to stat for every pass test.
    /// </summary>
    int bounce;

    /// <summary>
    /// Latched after the first judgement, so SongEnd reacts to silence only once.
    /// </summary>
    bool isSongEnd;
    /// <summary>
    /// Used only in Stage3: set once the second clip has been started, which switches Update from
    /// SongEndThird to SongEnd.
    /// </summary>
    bool isFirstSongEnd;
    bool isPass;
    
	/// <summary>
	/// The listener is attached in code, so each stage scene needs objects named Button_Bounce,
	/// Text_Stage, Text_PASS, Image_Bg and SoundManager for these lookups to succeed.
	/// </summary>
	void Start ()   // 패스할 수치 계산
    {
        SpriteInitialize();
        textStage = GameObject.Find("Text_Stage").GetComponent<Text>();
        textPass = GameObject.Find("Text_PASS").GetComponent<Text>();
        imgBg = GameObject.Find("Image_Bg").GetComponent<Image>();
        aSource = GameObject.Find("SoundManager").GetComponent<AudioSource>();
        GameObject.Find("Button_Bounce").GetComponent<Button>().onClick.AddListener(() => { Bounce(); });

        PassCalculation();
    }

    void Update()   // 클리어 체크
    {
        // Outside Stage3, judging happens as soon as the source is silent. In Stage3, SongEnd is
        // called only after isFirstSongEnd has been set.
        if (SceneManager.GetActiveScene().name != "Stage3")
        {
            SongEnd();
        }
        else
        {
            if (!isFirstSongEnd)
            {
                SongEndThird();
            }

            if(isFirstSongEnd)
            {
                SongEnd();
            }
        }

        Debug.Log((bounce + stat) + " , " + passLine);
        // Recomputed every frame so that Bounce can pick the passing pose. Example: stat 400 plus
        // bounce 600 is 1000, which meets a passLine of 950, so isPass is true.
        if (bounce + stat >= passLine)    // pass
        {
            isPass = true;
        }
        else
        {
            isPass = false;
        }
        // The gauge shows the stat total plus bounce as a fraction of the pass line; casting the
        // first term to float makes the sum and the division floating point. Example: 400 + 600
        // over 1250 gives 0.8.
        GameObject.Find("Image_Gaze").GetComponent<Image>().fillAmount = ((float)PlayerPrefs.GetInt("jjam") + PlayerPrefs.GetInt("vibe") + PlayerPrefs.GetInt("laugh") + PlayerPrefs.GetInt("confidence") + bounce) / passLine;
    }

    /// <summary>
    /// Points per press are 1, 4, 6 and 10 for Stage1 to Stage4; a scene with any other name gets
    /// nothing. The background alternates between sprs[0] and a pose chosen by isPass, so
    /// consecutive presses flip it back and forth.
    /// </summary>
    public void Bounce() // 바운스를 타는 함수
    {
        if (SceneManager.GetActiveScene().name == "Stage1")
        {
            bounce += 1;
            if (imgBg.sprite == sprs[0])
            {
                if (isPass)
                {
                    imgBg.sprite = sprs[2];
                }
                else
                {
                    imgBg.sprite = sprs[1];
                }

            }
            else
            {
                imgBg.sprite = sprs[0];
            }
        }
        else if (SceneManager.GetActiveScene().name == "Stage2")
        {
            bounce += 4;
            if (imgBg.sprite == sprs[0])
            {
                if (isPass)
                {
                    imgBg.sprite = sprs[2];
                }
                else
                {
                    imgBg.sprite = sprs[1];
                }

            }
            else
            {
                imgBg.sprite = sprs[0];
            }
        }
        else if (SceneManager.GetActiveScene().name == "Stage3")
        {
            bounce += 6;
            if (imgBg.sprite == sprs[0])
            {
                // In Stage3, a passing press always shows sprs[3]. The non-passing pose is sprs[2]
                // during the first clip and sprs[1] once the second clip has started.
                if(isFirstSongEnd)
                {
                    if (isPass)
                    {
                        imgBg.sprite = sprs[3];
                    }
                    else
                    {
                        imgBg.sprite = sprs[1];
                    }
                }
                else
                {
                    if (isPass)
                    {
                        imgBg.sprite = sprs[3];
                    }
                    else
                    {
                        imgBg.sprite = sprs[2];
                    }
                }
            }
            else
            {
                imgBg.sprite = sprs[0];
            }
        }
        else if (SceneManager.GetActiveScene().name == "Stage4")
        {
            bounce += 10;
            if (imgBg.sprite == sprs[0])
            {
                if (isPass)
                {
                    imgBg.sprite = sprs[2];
                }
                else
                {
                    imgBg.sprite = sprs[1];
                }

            }
            else
            {
                imgBg.sprite = sprs[0];
            }
        }
    }

    /// <summary>
    /// Each array must cover the indices Bounce uses: Stage3 needs four sprites and the other
    /// stages three. Any scene not named Stage1 to Stage3 gets the fourth-stage set.
    /// </summary>
    void SpriteInitialize()     // 스프라이트 초기화
    {
        if (SceneManager.GetActiveScene().name == "Stage1")
        {
            sprs = new Sprite[3];
            sprs[0] = Resources.Load<Sprite>("FirstStage01");
            sprs[1] = Resources.Load<Sprite>("FirstStage02");
            sprs[2] = Resources.Load<Sprite>("FirstStage03");
        }
        else if (SceneManager.GetActiveScene().name == "Stage2")
        {
            sprs = new Sprite[3];
            sprs[0] = Resources.Load<Sprite>("SecondStage01");
            sprs[1] = Resources.Load<Sprite>("SecondStage02");
            sprs[2] = Resources.Load<Sprite>("SecondStage03");
        }
        else if (SceneManager.GetActiveScene().name == "Stage3")
        {
            sprs = new Sprite[4];
            sprs[0] = Resources.Load<Sprite>("ThirdStage01");
            sprs[1] = Resources.Load<Sprite>("ThirdStage02");
            sprs[2] = Resources.Load<Sprite>("ThirdStage03");
            sprs[3] = Resources.Load<Sprite>("ThirdStage04");
        }
        else 
        {
            sprs = new Sprite[3];
            sprs[0] = Resources.Load<Sprite>("FourthStage01");
            sprs[1] = Resources.Load<Sprite>("FourthStage02");
            sprs[2] = Resources.Load<Sprite>("FourthStage03");
        }
    }

    void PassCalculation()      // 패스 라인 계산
    {
        // This is the same four-key sum that Update uses for the gauge.
        stat = PlayerPrefs.GetInt("jjam") + PlayerPrefs.GetInt("vibe") + PlayerPrefs.GetInt("laugh") + PlayerPrefs.GetInt("confidence");

        if (SceneManager.GetActiveScene().name == "Stage1")
        {
            // Random.Range with float arguments includes both ends, and the int cast truncates.
            // Example: a factor of 1.05 gives 1050, and Stage1 lines fall within 800 to 1200
            // (Stage4 lines within 32000 to 48000). If the result is 0, the base value is used
            // instead.
            passLine = (int)(1000 * Random.Range(0.8f, 1.2f));
            if(passLine == 0)
            {
                passLine = 1000;
            }
        }
        else if (SceneManager.GetActiveScene().name == "Stage2")
        {
            passLine = (int)(8000 * Random.Range(0.8f, 1.2f)); 
            if (passLine == 0)
            {
                passLine = 8000;
            }
        }
        else if (SceneManager.GetActiveScene().name == "Stage3")
        {
            passLine = (int)(20000 * Random.Range(0.8f, 1.2f));
            if (passLine == 0)
            {
                passLine = 20000;
            }
        }
        else if (SceneManager.GetActiveScene().name == "Stage4")
        {
            passLine = (int)(40000 * Random.Range(0.8f, 1.2f));
            if(passLine == 0)
            {
                passLine = 40000;
            }
        }
        else
        {
            passLine = (int)(80000 * Random.Range(-0.2f, 0.2f));
            if(passLine == 0)
            {
                passLine = 80000;
            }
        }
    }

    /// <summary>
    /// Acts on the first frame the source is silent. Turning off the Button component stops further
    /// Bounce clicks, so bounce cannot change once the result is shown. Only a Stage1 failure adds
    /// the extra clip; every failure returns to Main through MoveMainScene.
    /// </summary>
    void SongEnd()      // PASS OR FAIL 함수
    {
        if(!aSource.isPlaying && !isSongEnd)
        {
            GameObject.Find("Button_Bounce").GetComponent<Button>().enabled = false;
            if(bounce + stat >= passLine)
            {
                textPass.color = Color.yellow;
                textPass.text = "PASS";
                aSource.PlayOneShot(Resources.Load<AudioClip>("PassSound"));
                StartCoroutine(MoveNextStage());
            }
            else
            {
                textPass.color = Color.red;
                textPass.text = "FAIL";
                if(SceneManager.GetActiveScene().name == "Stage1")
                {
                    aSource.PlayOneShot(Resources.Load<AudioClip>("LetMeDoItAgain"));
                }
                StartCoroutine(MoveMainScene());
            }
            isSongEnd = true;
        }
    }

    void SongEndThird()     // 3차 예선 함수
    {
        if(SceneManager.GetActiveScene().name == "Stage3")
        {
            if (!aSource.isPlaying && !isFirstSongEnd)
            {
                // Played on the same source that SongEnd watches through isPlaying.
                aSource.PlayOneShot(Resources.Load<AudioClip>("dridae"));
                isFirstSongEnd = true;
            }
        }
    }

    IEnumerator MoveNextStage()     // 다음 스테이지로 이동
    {
        // Holds the PASS result on screen for three seconds, then loads the next stage by name;
        // Stage4 leads to Win.
        yield return new WaitForSeconds(3);
        if (SceneManager.GetActiveScene().name == "Stage1")
        {
            SceneManager.LoadScene("Stage2");
        }
        else if (SceneManager.GetActiveScene().name == "Stage2")
        {
            SceneManager.LoadScene("Stage3");
        }
        else if (SceneManager.GetActiveScene().name == "Stage3")
        {
            SceneManager.LoadScene("Stage4");
        }
        else if(SceneManager.GetActiveScene().name == "Stage4")
        {
            SceneManager.LoadScene("Win");
        }
    }

    IEnumerator MoveMainScene()     // 메인으로 이동
    {
        // After the three-second pause, the fade and the clip start together. The scene change
        // itself happens at the end of MakeBlack.
        yield return new WaitForSeconds(3);
        StartCoroutine(MakeBlack());
        aSource.PlayOneShot(Resources.Load<AudioClip>("IsItAwful"));
    }

    IEnumerator MakeBlack()         // 화면 검정하기
    {
        float alpha = 0;
        // The loop tests the alpha set in the previous pass while alpha grows by 0.04 every 0.1 s.
        // Starting from a transparent image, it ends after roughly 26 passes (about 2.6 s), then
        // loads Main.
        while(GameObject.Find("Image_Black").GetComponent<Image>().color.a < 1)
        {
            GameObject.Find("Image_Black").GetComponent<Image>().color = new Color(0, 0, 0, alpha);
            alpha += 0.04f;
            yield return new WaitForSeconds(0.1f);
        }
        SceneManager.LoadScene("Main");
    }
}
