/*
 * Draws EntryPoint's stats on each OnGUI pass, first asking the skin font once to prepare letters,
 * digits and punctuation at size 40.
 */
using UnityEngine;

public class GameStatGUI : MonoBehaviour
{
    private bool fontPrepared = false;

    private void OnGUI()
    {
        if (!fontPrepared)
        {
            GUI.skin.font.RequestCharactersInTexture(
                "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789,.:", 40);
            fontPrepared = true;
        }
        EntryPoint.Instance.ShowStatGUI();
    }
}
