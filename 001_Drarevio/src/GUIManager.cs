/*
 * Declares the in-game HUD operations a concrete subclass must implement, reached through the
 * static instance. Only a subclass can assign that instance, because its setter is protected. The
 * counter setters come in int and long overloads, so a value of either width can be passed.
 */
using UnityEngine;

public abstract class GUIManager : MonoBehaviour
{
    #region Members

    public static GUIManager instance {get; protected set;}

    #endregion

    public abstract void RefreshReviveToken();
    public abstract void RefreshStepMultiplier();

    // refreshing counter in game
    public abstract void setInGameScore(int score);
    public abstract void setInGameScore(long score);
    public abstract void setInGameCoinCount(int coins);
    public abstract void setInGameCoinCount(long coins);

    public abstract void activatePowerUp(PowerUpTypes powerUpType, bool active, float length);

    public abstract void gameOver();

    public abstract void showTutorial(bool show, TutorialType tutorialType);

    public abstract void pauseTutorial(bool pause);

    public abstract void Toggle(bool enableHUD);
}
