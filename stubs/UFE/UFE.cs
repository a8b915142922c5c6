// Stand-in for the Universal Fighting Engine (UFE) asset: the members the game screens call. Its events
// are public static delegates the host raises as a fight would; config holds what the host set (fonts,
// bars, characters, screen prefabs); options live in PlayerPrefs; StartIntro, StartCharacterSelect and
// StartStageSelect replace the current screen with a copy of its prefab; StartGame removes the screen
// and raises OnGameBegin and OnRoundBegins; DelayAction counts game-time steps while not paused.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum AIDifficultyLevel { Easy, Normal, Hard }
public enum AIEngine { RandomAI, FuzzyAI }
public enum AIBehavior { }
public enum FontId { Font1, Font2, Font3, Font4 }
public enum ButtonPress { Start }
public enum Side { Left, Right }

public class AIDifficultySettings { public AIDifficultyLevel difficultyLevel; }
public class CharacterInfo { public string characterName; public float lifePoints, currentLifePoints, currentGaugePoints, maxGaugePoints; }
public class StageOptions { }
public class MoveInfo { }
public class HitBox { }
public class InputReferences { public Texture2D activeIcon; }
public class FontOptions { public FontId fontId; public GameObject fontPrefab; }
public class GUIBarOptions { public Rect backgroundRect, fillRect; public Texture2D backgroundImage, fillImage; }
public class GUIOptions
{
    public FontId characterNameFont, menuFontBig, alertFont;
    public Texture2D roundWonMarker;
    public GUIBarOptions lifeBarOptions1, lifeBarOptions2, gaugeBarOptions1, gaugeBarOptions2;
    public bool hasGauge;
}
public class RoundOptions { public bool hasTimer; public float timer; }
public class LanguageOptions { public string languageName, fight; }

public class GlobalInfo
{
    public bool debugMode;
    public GUIOptions guiOptions;
    public RoundOptions roundOptions;
    public CharacterInfo player1Character, player2Character;
    public LanguageOptions selectedLanguage;
    public LanguageOptions[] languages;
    public FontOptions[] fontOptions;
    public GameObject introScreen, characterSelectScreen, stageSelectScreen;
}

/// <summary>A player's controller; its Start button is a key.</summary>
public class AbstractInputController
{
    public bool isReady = true;
    public KeyCode startKey;
    /// <summary>
    /// The button argument is ignored, so every call only reports whether this controller's
    /// startKey went down this frame, unlike UFE's controllers, which map each button to its own
    /// input.
    /// </summary>
    public bool GetButtonDown(ButtonPress button) { return Input.GetKeyDown(startKey); }
}

public class UFEUpdate : MonoBehaviour
{
    public virtual void DoFixedUpdate() { }
    void FixedUpdate() { DoFixedUpdate(); }
}

public static class CloneObject
{
    public static object Clone(object original)
    {
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
    }
}

public class UFE : MonoBehaviour
{
    public static GlobalInfo config;
    public static bool isAiAddonInstalled = true;

    public static Action<CharacterInfo, CharacterInfo, StageOptions> OnGameBegin;
    public static Action<CharacterInfo, CharacterInfo> OnGameEnds, OnRoundEnds;
    public static Action<int> OnRoundBegins;
    public static Action<float, CharacterInfo> OnLifePointsChange;
    public static Action<string, CharacterInfo> OnNewAlert;
    public static Action<HitBox, MoveInfo, CharacterInfo> OnHit;
    public static Action<MoveInfo, CharacterInfo> OnMove;
    public static Action<float> OnTimer;
    public static Action<InputReferences[], int> OnInput;

    static GameObject currentScreen;
    static bool paused;
    static UFE timeKeeper;
    static List<DelayedAction> delayedActions = new List<DelayedAction>();
    static AbstractInputController player1Controller = new AbstractInputController { startKey = KeyCode.Return };
    static AbstractInputController player2Controller = new AbstractInputController { startKey = KeyCode.None };

    public static bool GetSoundFX() { return PlayerPrefs.GetInt("SoundFX", 1) == 1; }
    public static void SetSoundFX(bool on) { PlayerPrefs.SetInt("SoundFX", on ? 1 : 0); PlayerPrefs.Save(); }
    public static bool GetMusic() { return PlayerPrefs.GetInt("Music", 1) == 1; }
    public static void SetMusic(bool on) { PlayerPrefs.SetInt("Music", on ? 1 : 0); PlayerPrefs.Save(); }
    public static AIEngine GetAIEngine() { return (AIEngine)PlayerPrefs.GetInt("AIEngine", (int)AIEngine.RandomAI); }
    public static void SetAIEngine(AIEngine engine) { PlayerPrefs.SetInt("AIEngine", (int)engine); PlayerPrefs.Save(); }
    public static AIDifficultySettings GetAIDifficulty()
    {
        if (!PlayerPrefs.HasKey("AIDifficulty")) return null;
        return new AIDifficultySettings { difficultyLevel = (AIDifficultyLevel)PlayerPrefs.GetInt("AIDifficulty") };
    }
    public static void SetAIDifficulty(AIDifficultyLevel level) { PlayerPrefs.SetInt("AIDifficulty", (int)level); PlayerPrefs.Save(); }

    public static void SetLanguage(string language)
    {
        foreach (LanguageOptions options in config.languages)
            if (options.languageName == language) config.selectedLanguage = options;
    }
    public static void SetDebugMode(bool on) { config.debugMode = on; }
    public static FontOptions GetFont(FontId fontId) { return Array.Find(config.fontOptions, f => f.fontId == fontId); }
    public static AbstractInputController GetPlayer1Controller() { return player1Controller; }
    public static AbstractInputController GetPlayer2Controller() { return player2Controller; }

    /// <summary>
    /// The fadeTime argument is ignored: the old screen is destroyed and the new copy appears at
    /// once, unlike UFE, which fades between screens over that time.
    /// </summary>
    public static void StartIntro(float fadeTime) { ShowScreen(config.introScreen); }
    public static void StartCharacterSelect(float fadeTime) { ShowScreen(config.characterSelectScreen); }
    public static void StartStageSelect(float fadeTime) { ShowScreen(config.stageSelectScreen); }
    static void ShowScreen(GameObject prefab)
    {
        if (currentScreen != null) Destroy(currentScreen);
        currentScreen = (GameObject)Instantiate(prefab);
    }

    public static void StartGame()
    {
        if (currentScreen != null) Destroy(currentScreen);
        currentScreen = null;
        paused = false;
        // No fighters or stage are loaded here: OnGameBegin gets the configured characters with a
        // fresh, empty StageOptions, and only round 1 is announced.
        if (OnGameBegin != null) OnGameBegin(config.player1Character, config.player2Character, new StageOptions());
        if (OnRoundBegins != null) OnRoundBegins(1);
    }
    public static void EndGame() { paused = false; Engine.Print("[ufe] game ended"); }
    public static void PauseGame(bool pause) { paused = pause; Engine.Print("[ufe] paused " + pause); }
    public static bool isPaused() { return paused; }

    /// <summary>
    /// The clip's name is only printed and no sound is played, unlike UFE, which plays it;
    /// SetVolume below likewise only prints.
    /// </summary>
    public static void PlaySound(AudioClip clip) { if (GetSoundFX() && clip != null) Engine.Print("[audio] " + clip.name); }
    public static void SetVolume(float volume) { Engine.Print("[music] volume " + volume); }

    public static void DelayAction(Action action, float seconds)
    {
        if (timeKeeper == null)
        {
            GameObject go = new GameObject("UFE");
            DontDestroyOnLoad(go);
            timeKeeper = go.AddComponent<UFE>();
        }
        delayedActions.Add(new DelayedAction(action, (int)Math.Round(seconds / Time.fixedDeltaTime)));
    }

    void FixedUpdate()
    {
        if (paused) return;
        foreach (DelayedAction delayed in delayedActions.ToArray())
            if (--delayed.steps <= 0)
            {
                delayedActions.Remove(delayed);
                delayed.action();
            }
    }
}
