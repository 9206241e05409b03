// Stand-ins for the infinite-runner core's controllers (outside code): the player, its input, the
// camera and the character data, holding what the game states set and read.
using UnityEngine;
using Drarevio.Game.LionRush;

public class InputController : MonoBehaviour
{
    public static InputController instance { get; private set; }

    void Awake()
    {
        instance = this;
    }
}

public class CameraController : MonoBehaviour
{
    public static CameraController instance { get; private set; }

    void Awake()
    {
        instance = this;
    }

    public void SetActive(bool active)
    {
        enabled = active;
    }
}

public class DataManager : MonoBehaviour
{
    public static DataManager instance { get; private set; }

    /// <summary>The characters that can be picked (Max and Leena).</summary>
    public int CharacterCount = 2;

    void Awake()
    {
        instance = this;
    }

    public void SetActiveCharacter(int character)
    {
        GamePersistent.GetDataManagerInterface.SetActiveCharacter(character);
    }

    public int getCharacterCount()
    {
        return CharacterCount;
    }
}

namespace Drarevio.Game.LionRush
{
    public class PlayerController : MonoBehaviour
    {
        public static PlayerController instance { get; private set; }

        void Awake()
        {
            instance = this;
        }

        /// <summary>Puts the player back on its lane at the start of the current platform.</summary>
        public void reset()
        {
            transform.localPosition = Vector3.zero;
        }
    }
}
