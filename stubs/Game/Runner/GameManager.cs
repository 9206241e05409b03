// Stand-in for the infinite-runner core's GameManager (outside code): starts, restarts, pauses and
// revives a run as the game states ask. While a run goes on, the distance covered each frame goes to
// the game's IDataManager, and at the end of each section the ThemeTransition cutscene jumps to the
// next one; with the tutorial on, a new run shows the HUD's hints in turn, a stretch of distance each;
// a power-up lasts PowerUpLength of running time. The start (player/) feeds the runner's input: an
// orb, a power-up, a crash.
using System.Collections;
using UnityEngine;
using Drarevio.Game.LionRush;

public class GameManager : MonoBehaviour
{
    public delegate void PauseHandler(bool paused);
    public delegate void GameOverHandler(GameOverType gameOverType);

    public static GameManager instance { get; private set; }

    public event PauseHandler onPauseGame;
    public event GameOverHandler onGameOver;

    /// <summary>Metres per second the world moves while running.</summary>
    public float Speed = 10f;
    public float PowerUpLength = 5f;
    /// <summary>How long the death cutscene plays before it ends.</summary>
    public float DeathDuration = 1f;
    /// <summary>Metres of a section before the jump to the next one.</summary>
    public float SectionLength = 200f;
    /// <summary>Metres of a run each tutorial hint stays on screen.</summary>
    public float TutorialStretch = 20f;

    private float sectionDistance;
    /// <summary>The gesture hint on screen, none once GoodLuck shows; tutorialDistance: metres run since it showed.</summary>
    private TutorialType? tutorialHint;
    private float tutorialDistance;
    private PowerUpTypes activePowerUp;
    private float powerUpTimeLeft;

    public bool showTutorial { get; private set; }
    public bool IsRunning { get; private set; }
    public bool IsPaused { get; private set; }

    private static IDataManager DataManager { get { return GamePersistent.GetDataManagerInterface; } }

    void Awake()
    {
        instance = this;
        showTutorial = true;
    }

    public void toggleTutorial()
    {
        showTutorial = !showTutorial;
    }

    public void SpawnCharacters()
    {
        PlayerController.instance.reset();
    }

    /// <summary>Starts running; fromRestart continues the run of a revive, else a new run begins.</summary>
    public void startGame(bool fromRestart)
    {
        IsRunning = true;
        IsPaused = false;
        InputController.instance.enabled = true;
        GUIManager.instance.Toggle(true);
        if (!fromRestart && showTutorial) ShowTutorialHint(TutorialType.StrafeLeft);
    }

    /// <summary>Shows a hint of the tutorial; the gestures come in turn, GoodLuck last stays.</summary>
    private void ShowTutorialHint(TutorialType hint)
    {
        tutorialHint = hint == TutorialType.GoodLuck ? (TutorialType?)null : hint;
        tutorialDistance = 0f;
        GUIManager.instance.showTutorial(true, hint);
    }

    /// <summary>The power-up's time is over, or the run ended: the HUD takes it off.</summary>
    private void EndPowerUp()
    {
        if (powerUpTimeLeft <= 0f) return;
        powerUpTimeLeft = 0f;
        GUIManager.instance.activatePowerUp(activePowerUp, false, 0f);
    }

    /// <summary>Clears the run and the world; starts a new run when asked to.</summary>
    public void restartGame(bool start)
    {
        IsRunning = false;
        IsPaused = false;
        sectionDistance = 0f;
        tutorialHint = null;
        EndPowerUp();
        DataManager.Reset();
        InfiniteObjectGenerator.instance.spawnObjectRun(false);
        PlayerController.instance.reset();
        if (start) startGame(false);
    }

    public void pauseGame(bool pause)
    {
        IsPaused = pause;
        if (onPauseGame != null) onPauseGame(pause);
    }

    void Update()
    {
        if (!IsRunning || IsPaused) return;
        float distance = Speed * Time.deltaTime;
        InfiniteObjectGenerator.instance.moveObjects(distance);
        DataManager.AddToScore(distance);
        if (powerUpTimeLeft > Time.deltaTime) powerUpTimeLeft -= Time.deltaTime;
        else EndPowerUp();
        tutorialDistance += distance;
        if (tutorialHint != null && tutorialDistance >= TutorialStretch)
        {
            GUIManager.instance.showTutorial(false, tutorialHint.Value);
            ShowTutorialHint(tutorialHint.Value + 1);
        }
        sectionDistance += distance;
        if (sectionDistance < SectionLength) return;
        sectionDistance = 0f;
        CutSceneManager.Instance.SendEvent(CutsceneType.ThemeTransition, "jump");
    }

    public void CollectOrb()
    {
        if (IsRunning && !IsPaused) DataManager.AddToCoins(1);
    }

    public void ActivatePowerUp(PowerUpTypes powerUpType)
    {
        if (!IsRunning || IsPaused) return;
        GamePersistent.GetCacheInterface.CurrentStats.UpdateStats("ActivatePowerUp", powerUpType);
        activePowerUp = powerUpType;
        powerUpTimeLeft = PowerUpLength;
        GUIManager.instance.activatePowerUp(powerUpType, true, PowerUpLength);
    }

    /// <summary>The player runs into something: the run ends and the death cutscene plays.</summary>
    public void Crash(GameOverType gameOverType)
    {
        if (!IsRunning || IsPaused) return;
        IsRunning = false;
        EndPowerUp();
        InputController.instance.enabled = false;
        DataManager.ObstacleCollision();
        GamePersistent.GetCacheInterface.CurrentStats.UpdateStats("Die", gameOverType);
        GUIManager.instance.gameOver();
        if (onGameOver != null) onGameOver(gameOverType);
        StartCoroutine(PlayDeath());
    }

    /// <summary>The GameOver cutscene dies on "die" and leaves its dying state on "finished".</summary>
    private IEnumerator PlayDeath()
    {
        CutSceneManager.Instance.ActivateCutscene(CutsceneType.GameOver);
        CutSceneManager.Instance.SendEvent(CutsceneType.GameOver, "die");
        yield return new WaitForSeconds(DeathDuration);
        CutSceneManager.Instance.SendEvent(CutsceneType.GameOver, "finished");
        CutSceneManager.Instance.DeactivateCutscene(CutsceneType.GameOver);
    }
}
