/*
 * Drives the stage's control-panel UI. It shows the controller panel, locks and unlocks the unit
 * cards, clears the cards' cool-time fills, fades the curtain with a tween that can call back, and
 * fills, hides or bumps the rate stars.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameControllUIPanel : Singleton<GameControllUIPanel>
{
    public PowerInformations myPowerInformations;
    public DamageFontPoolManager damageFontPoolManager;

    public GameObject controllerPanel;
    public GameObject genCardLockCover;
    public GameObject settingPanel;
    public Image[] unitCardCoolTimeImages;
    public Image curtainImage;
    public Image[] rateStarImages;

    public void OnControllerPanel()
    {
        controllerPanel.SetActive(true);
    }

    public void GenCardLock()
    {
        genCardLockCover.SetActive(true);
    }
    public void GenCardUnlock()
    {
        genCardLockCover.SetActive(false);
    }

    public void UnitCardSlotSetCoolTimeZero()
    {
        for (int i = 0; i < unitCardCoolTimeImages.Length; i++)
        {
            unitCardCoolTimeImages[i].fillAmount = 0;
        }
    }

    /// <summary>
    /// Fades the curtain out, then calls the callback when there is one.
    /// </summary>
    public void CutttonOff(TweenCallback callback)
    {
        curtainImage.DOFade(0, 1f).SetEase(Ease.Linear).OnComplete(callback);
    }

    /// <summary>
    /// Star i of n is filled by now / total * n - i, kept in 0..1, so the last star empties first.
    /// </summary>
    public void RateStarImageSet(float now, float total)
    {
        for (int i = 0; i < rateStarImages.Length; i++)
        {
            // With 3 stars and total 60, now 40 gives 40 / 60 × 3 = 2, so the fills are 1, 1 and
            // 0; now 30 gives 1.5, so the fills are 1, 0.5 and 0.
            rateStarImages[i].fillAmount = Mathf.Clamp01(now / total * rateStarImages.Length - i);
        }
    }

    public void RateStarZero()
    {
        for (int i = 0; i < rateStarImages.Length; i++)
        {
            rateStarImages[i].transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Each star scales from its current size to 1 over 0.3 s, so after RateStarZero the stars grow
    /// in from nothing.
    /// </summary>
    public void RateStarBumping()
    {
        for (int i = 0; i < rateStarImages.Length; i++)
        {
            rateStarImages[i].transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.Linear);
        }
    }

    public void SettingPanelOnOff()
    {
        settingPanel.SetActive(!settingPanel.activeSelf);
    }
}
