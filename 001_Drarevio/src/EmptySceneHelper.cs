using UnityEngine;

/// <summary>
/// <para>Provide a tool to check level's index, since these level is not registed in build settings</para>
/// </summary>
public class EmptySceneHelper : DrarevioMonoBehaviour
{
    public void OnGUI()
    {
        int count = Application.levelCount;
        // Buttons appear only when there is more than one level to choose from.
        if (count > 1)
        {
            for (int i = 0;i < count;i++)
            {
                // Labels count from 1 while Application.LoadLevel uses the index from 0.
                if (GUILayout.Button(string.Format("load level <{0}>", i + 1)))
                {
                    Application.LoadLevel(i);
                }
            }
        }
    }
}
