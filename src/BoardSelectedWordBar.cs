/*
 * Shows the word being selected in a bar sized to its length. It keeps a separate value string
 * that callers set and read apart from the displayed text. setPosition raises the bar while the
 * word hint power-up is active, or eases it back down.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class BoardSelectedWordBar : MonoBehaviour {

    public static int scaleFactor = 30;

    public RectTransform wordBar;
    public TextMeshProUGUI wordText;

    private string value;

    private Vector3 initialPosition;

    private void Start()
    {
        initialPosition = new Vector3(wordBar.transform.localPosition.x, wordBar.transform.localPosition.y, wordBar.transform.localPosition.z);
        wordText.text = string.Empty;
        value = string.Empty;
    }

    public void setWordToDisplay(string valueParam)
    {
        wordText.text = valueParam;
        // Width scales with length: 1 or 2 letters get 2 × 0.66 × 30 = 39.6, 5 letters get 5 ×
        // 0.65 × 30 = 97.5, and an empty string gives 0.
        if (valueParam.Length <= 2 && valueParam.Length > 0)
        {
            wordBar.sizeDelta = new Vector2(2 * 0.66f * scaleFactor, wordBar.sizeDelta.y);
        }
        else
        {
            wordBar.sizeDelta = new Vector2(valueParam.Length * 1.0f * 0.65f * scaleFactor, wordBar.sizeDelta.y);
        }
    }

    public void setWordValue(string val)
    {
        value = val;
    }

    public void setPosition(bool isWordHintPowerUpActive)
    {
        // Stops any running move tween so a new position does not fight it.
        wordBar.DOKill(false);

        if (isWordHintPowerUpActive)
        {
            wordBar.transform.localPosition = new Vector3 (initialPosition.x, initialPosition.y + 75f, initialPosition.z);

        }
        else
        {
            // Only Y returns to the start height, after 0.75 s and over 0.5 s; X and Z stay where
            // they are.
            wordBar.DOLocalMove(new Vector3(wordBar.transform.localPosition.x, initialPosition.y, wordBar.transform.localPosition.z), 0.5f).SetDelay(0.75f);
        }
    }

    public string getWordToDisplay()
    {
        return wordText.text;
    }

    public string getWordValue()
    {
        return value;
    }
}
