// The console player: it does the engine's part for the game's scenes, taking one typed command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Background sprite names in stage order; BuildStage reads index stage - 1, so only stages 1
    /// to 4 have one.
    /// </summary>
    static readonly string[] stageSprites = { "FirstStage01", "SecondStage01", "ThirdStage01", "FourthStage01" };

    /// <summary>
    /// Passes each line from standard input to one Player until input ends or the game calls
    /// Application.Quit.
    /// </summary>
    static void Main()
    {
        Player player = new Player();
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            player.Type(line);
        }
    }

    public Player()
    {
        Register("Title", () => Create<TitleManager>("TitleManager"));
        Register("Main", BuildMain);
        for (int stage = 1; stage <= 4; stage++)
        {
            // A copy for each pass is needed: the lambdas capture variables, and the loop's stage
            // is a single variable that ends at 5, so every set-up would build stage 5 and read
            // past stageSprites.
            int number = stage;
            Register("Stage" + number, () => BuildStage(number));
        }
        Register("Win", BuildWin);
        // Engine.Start builds the Title scene at once but runs no frame, so the first screen shows
        // the objects before any Awake or Start.
        Engine.Start("Title");
        PrintScreen();
    }

    /// <summary>
    /// Accepts click, key with a KeyCode name, wait with seconds, press with an object and an
    /// optional count, and slide with an object and a value. It runs that many engine frames with
    /// the input set for each, then prints the screen; any other shape is reported and runs
    /// nothing.
    /// </summary>
    public void Type(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        string name = words.Length > 1 ? words[1] : "";
        int times = 1;
        float number = 0;
        KeyCode key = KeyCode.Escape;
        // The clauses short-circuit, so each TryParse runs only for its own verb and word count.
        // IsDefined rejects a numeric name such as 5, which Enum.TryParse would accept as a
        // KeyCode with no member.
        bool known = words.Length == 1 && verb == "click"
            || words.Length == 2 && verb == "key" && Enum.TryParse(name, out key) && Enum.IsDefined(key)
            || words.Length == 2 && verb == "wait" && TryNumber(name, out number)
            || words.Length == 2 && verb == "press"
            || words.Length == 3 && verb == "press" && int.TryParse(words[2], out times)
            || words.Length == 3 && verb == "slide" && TryNumber(words[2], out number);
        if (!known)
        {
            Console.WriteLine("unknown command: " + line);
            return;
        }
        // Only active objects are found, so a button inside a hidden panel counts as missing.
        if (verb == "press" && Find<Button>(name) == null || verb == "slide" && Find<Slider>(name) == null)
        {
            Console.WriteLine("no active object " + name + " with a " + (verb == "press" ? "button" : "slider"));
            return;
        }
        // wait turns seconds into whole frames: wait 1 is 20 frames, and wait 0 runs none and only
        // reprints the screen. press N runs N frames with one click each, and the other verbs run
        // one.
        int frames = verb == "wait" ? (int)Math.Round(number / Engine.FrameTime) : verb == "press" ? times : 1;
        for (int frame = 0; frame < frames && !Application.hasQuit; frame++)
        {
            // RunFrame clears the input at the end of each frame, so a click or key lasts one
            // frame and wait frames see none.
            Input.mouseDown = verb == "click";
            Input.keyDown = verb == "key" ? key : null;
            if (verb == "slide")
            {
                Find<Slider>(name).value = number;
            }
            if (verb == "press")
            {
                // The null check matters after the first frame, since a click may load another
                // scene and the button is then gone.
                Find<Button>(name)?.Click();
            }
            string scene = SceneManager.GetActiveScene().name;
            Engine.RunFrame();
            // A scene that has just loaded gets its first frame too, so that the screen shows it drawn.
            if (SceneManager.GetActiveScene().name != scene && !Application.hasQuit)
            {
                Engine.RunFrame();
            }
        }
        // After a quit nothing is printed, so a quitting command returns an empty screen.
        if (!Application.hasQuit)
        {
            PrintScreen();
        }
    }

    /// <summary>
    /// The invariant culture makes 0.25 parse the same under any machine locale.
    /// </summary>
    static bool TryNumber(string text, out float number)
    {
        return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }

    static T Find<T>(string name) where T : Component
    {
        return GameObject.Find(name)?.GetComponent<T>();
    }

    /// <summary>
    /// Up to four decimals, with trailing zeros dropped: 1 prints as 1 and 0.123456 prints as
    /// 0.1235.
    /// </summary>
    static string Show(float number)
    {
        return number.ToString("0.####", CultureInfo.InvariantCulture);
    }

    static string Show(Color color)
    {
        return "(" + Show(color.r) + ", " + Show(color.g) + ", " + Show(color.b) + ", " + Show(color.a) + ")";
    }

    /// <summary>
    /// Prints the scene name, then one line for each active object, in creation order, that has a
    /// Text, Image, Button or Slider. Objects with none of these, such as managers and audio
    /// sources, are left out.
    /// </summary>
    static void PrintScreen()
    {
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (GameObject shown in GameObject.inScene.Where(found => found.activeInHierarchy))
        {
            List<string> parts = new List<string>();
            Text text = shown.GetComponent<Text>();
            Image image = shown.GetComponent<Image>();
            Button button = shown.GetComponent<Button>();
            Slider slider = shown.GetComponent<Slider>();
            if (text != null)
            {
                parts.Add("\"" + text.text + "\" " + Show(text.color));
            }
            if (image != null)
            {
                parts.Add("sprite " + (image.sprite == null ? "none" : image.sprite.name) + " " + Show(image.color) + " fill " + Show(image.fillAmount));
            }
            if (button != null)
            {
                parts.Add(button.isActiveAndEnabled ? "takes clicks" : "takes no clicks");
            }
            if (slider != null)
            {
                parts.Add("value " + Show(slider.value));
            }
            if (parts.Count > 0)
            {
                Console.WriteLine(shown.name + ": " + string.Join(", ", parts));
            }
        }
    }

    /// <summary>
    /// Every scene creates an Exit object before its own objects, so BuildMain can find it by name.
    /// </summary>
    static void Register(string scene, Action setUp)
    {
        SceneManager.Register(scene, () =>
        {
            Create<Exit>("Exit");
            setUp();
        });
    }

    static T Create<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return new GameObject(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Builds the Main scene in code: a GameManager object with its scripts, then the texts, the
    /// character image, the buttons and their listeners, the option panel and the BGM source.
    /// </summary>
    static void BuildMain()
    {
        GameObject manager = new GameObject("GameManager");
        GameManager game = manager.AddComponent<GameManager>();
        TimeFlow time = manager.AddComponent<TimeFlow>();
        manager.AddComponent<AudioSource>();
        // These are the scene's own values; the tests show that a saved zero for a stat leaves its
        // 100 in place.
        game.jjam = game.vibe = game.laugh = game.confidence = 100;
        time.year = 7;
        time.month = 7;
        time.day = 1;
        time.timeFlow = 1;
        game.isBgmOn = true;
        game.audioClips = new[] { "TapConfidence", "TapJjam", "TapLaugh", "TapVibe" }.Select(Resources.Load<AudioClip>).ToArray();
        // Loads Character0 to Character5; index 0 is shown when the scene opens.
        game.sprCharacter = Enumerable.Range(0, 6).Select(index => Resources.Load<Sprite>("Character" + index)).ToArray();

        game.textMonth = Create<Text>("Text_Month");
        game.textDay = Create<Text>("Text_Day");
        game.textTurn = Create<Text>("Text_Turn");
        game.textJjam = Create<Text>("Text_Jjam");
        game.textVibe = Create<Text>("Text_Vibe");
        game.textLaugh = Create<Text>("Text_Laugh");
        game.textConfidence = Create<Text>("Text_Confidence");
        game.textSentence = Create<Text>("Text_Sentence");
        game.textTip = Create<Text>("Text_Tip");
        game.imgCharacter = Create<Image>("Image_Character");
        game.imgCharacter.sprite = game.sprCharacter[0];

        Create<Button>("Button_Jjam").onClick.AddListener(game.IncreaseJjam);
        Create<Button>("Button_Vibe").onClick.AddListener(game.IncreaseVibe);
        Create<Button>("Button_Laugh").onClick.AddListener(game.IncreaseLaugh);
        Create<Button>("Button_Confidence").onClick.AddListener(game.IncreaseConfidence);
        game.buttonTurnEnd = Create<Button>("Button_TurnEnd");
        // The Image lets PrintScreen show the turn-end button's colour next to whether it takes
        // clicks.
        game.buttonTurnEnd.gameObject.AddComponent<Image>();
        game.buttonTurnEnd.onClick.AddListener(game.JoinShowMeTheVibe);
        Create<Button>("Button_Option").onClick.AddListener(game.OptionOn);

        game.panelOption = new GameObject("Panel_Option");
        // The panel is created inactive, so its children, made with it as their parent, are hidden
        // from PrintScreen and from press until the panel is activated.
        game.panelOption.SetActive(false);
        Create<Button>("Button_OptionOff", game.panelOption).onClick.AddListener(game.OptionOff);
        Create<Button>("Button_Reset", game.panelOption).onClick.AddListener(Find<Exit>("Exit").InitializeSave);
        Slider slider = Create<Slider>("Slider_Volume", game.panelOption);
        // The value is set before the listener is added, so the change from 0 to 1 does not call
        // VolumeChange during set-up.
        slider.value = 1;
        slider.onValueChanged.AddListener(game.VolumeChange);
        game.slider = slider.gameObject;

        game.bgmPlayer = Create<AudioSource>("BGMPlayer");
        game.bgmPlayer.clip = Resources.Load<AudioClip>("MainBGM");
    }

    /// <summary>
    /// Builds one stage. The song starts during set-up, so its sound line prints before the scene
    /// heading; the title and background come from the stage number, and the black overlay starts
    /// fully transparent.
    /// </summary>
    static void BuildStage(int stage)
    {
        Create<StageManager>("StageManager");
        AudioSource song = Create<AudioSource>("SoundManager");
        song.clip = Resources.Load<AudioClip>("StageSong");
        song.Play();
        Create<Text>("Text_Stage").text = stage + "차 예선";
        Create<Text>("Text_PASS");
        Create<Image>("Image_Bg").sprite = Resources.Load<Sprite>(stageSprites[stage - 1]);
        Create<Button>("Button_Bounce");
        Create<Image>("Image_Gaze");
        Create<Image>("Image_Black").color = new Color(0, 0, 0, 0);
    }

    /// <summary>
    /// The Win scene gets only a BGM source and its manager; no UI is made here.
    /// </summary>
    static void BuildWin()
    {
        Create<AudioSource>("BGMPlayer");
        Create<WinManager>("WinManager");
    }
}
