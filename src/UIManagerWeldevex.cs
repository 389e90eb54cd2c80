/*
 * Sets a status label's text, using white unless a colour comes with the call.
 */
using UnityEngine;

public class UIManagerWeldevex : MonoSingletonPrefab<UIManagerWeldevex> {

    public UILabel gameStatus;
    bool hasGivenColor = false;

    public void UpdateGameStatus(string text, Color color)
    {
        hasGivenColor = true;
        gameStatus.color = color;
        UpdateGameStatus(text);
    }

    public void UpdateGameStatus(string text)
    {
        gameStatus.text = text;
        if (!hasGivenColor)
        {
            gameStatus.color = Color.white;
        }
        // Clearing the flag makes the next text-only call fall back to white.
        hasGivenColor = false;
    }
}
