/*
 * Shows a pooled damage number over a world target: it maps the target into canvas space, fades
 * the text out while lifting it 32 units over one second, then hands itself back to its pool and
 * hides.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DamageFont : MonoBehaviour
{
    public RectTransform myCanvas;
    public DamageFontPoolManager myPoolManager;
    public RectTransform myTrf;
    public GameObject myObj;
    public Text myText;
    
    public void ActiveObject(Transform TargetTransform, float DamageValue)
    {
        var viewportPos = Camera.main.WorldToViewportPoint(TargetTransform.position);
        Vector2 anchoredPos = new Vector2(viewportPos.x * myCanvas.sizeDelta.x, viewportPos.y * myCanvas.sizeDelta.y);
        myTrf.anchoredPosition = anchoredPos;
        myObj.SetActive(true);
        // The cast truncates toward zero, so a damage of 12.9 shows as "12".
        myText.text = ((int)DamageValue).ToString();
        myText.color = Color.white;
        myText.DOFade(0, 1f).SetEase(Ease.Linear);
        myTrf.DOAnchorPosY(32f, 1f).SetRelative().SetEase(Ease.Linear).OnComplete(DisableObject);
    }

    public void DisableObject()
    {
        myPoolManager.PushObject(this);
        myObj.SetActive(false);
    }
}
