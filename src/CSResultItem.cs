/*
 * Holds a photo's image and selection marker for an owner that sets the sprite, the selected state
 * and click permission and subscribes to onPhotoClick. A click reports the item itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game;

/// <summary>A photo in the cover result popup: a tap picks it (while clicks are allowed).</summary>
public class CSResultItem : MonoBehaviour, IPointerClickHandler
{
    public CoverPhotoID PhotoID;
    public Action<CSResultItem> onPhotoClick;
    [SerializeField] private Image m_Photo;
    [SerializeField] private GameObject m_Selected;
    /// <summary>
    /// Starts true, so a new item answers taps until SetAbleClick(false) is called.
    /// </summary>
    private bool m_AbleClick = true;

    public void SetSprite(Sprite sprite)
    {
        m_Photo.sprite = sprite;
    }

    public void SetSelected(bool selected)
    {
        m_Selected.SetActive(selected);
    }

    public void SetAbleClick(bool able)
    {
        m_AbleClick = able;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // A tap is dropped when clicks are off, when no handler is set, or while the main
        // controller has touch disabled.
        if (m_AbleClick && onPhotoClick != null && ZenmeNia.CocoMainController.Instance.TouchEnable)
            onPhotoClick(this);
    }
}
