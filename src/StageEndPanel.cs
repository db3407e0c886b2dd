/*
 * Shows a stage's result: either the lose panel with its sound, or the win panel with its sound
 * and as many stars as GameManager rates.
 */
using UnityEngine;

public class StageEndPanel : MonoBehaviour
{
    public bool isTutorialStage;
    public GameObject winPanel;
    public GameObject losePanel;
    public GameObject[] stars;

    /// <summary>
    /// Shows as many stars as GameManager.IntRateStarCount gives for the time left.
    /// </summary>
    public void WinPanelOn()
    {
        winPanel.SetActive(true);
        SoundManager.GetInstance.endingWinSOund.Play();
        int starCount = GameManager.GetInstance.IntRateStarCount(stars.Length);
        for (int i = 0; i < stars.Length; i++)
        {
            // With 3 stars and a count of 2, stars 0 and 1 show and star 2 hides.
            stars[i].SetActive(i < starCount);
        }
    }

    public void LosePanelOn()
    {
        losePanel.SetActive(true);
        SoundManager.GetInstance.endingLoseSound.Play();
    }
}
