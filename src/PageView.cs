/*
 * Horizontal pager: content holds the pages side by side, pageWidth apart, and showing page i
 * moves content to x = -i * pageWidth. A drag moves the pages with the pointer and its end
 * settles on the nearest page. Every page change is reported through OnPageChanged.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UI
{
    public class PageView : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public float pageWidth;
        public float settleDuration = 0.3f;

        public Action<int> OnPageChanged;

        private float m_DragStartX;
        private Tweener m_Tweener;

        public void pageTo(int index)
        {
            KillTween();
            Vector3 position = content.localPosition;
            position.x = PageX(index);
            content.localPosition = position;
            RaisePageChanged(index);
        }

        public void PageToAnimation(int index, float duration)
        {
            KillTween();
            m_Tweener = content.DOLocalMoveX(PageX(index), duration);
            RaisePageChanged(index);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            KillTween();
            m_DragStartX = content.localPosition.x;
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 position = content.localPosition;
            position.x = m_DragStartX + eventData.position.x - eventData.pressPosition.x;
            content.localPosition = position;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            int index = Mathf.RoundToInt(-content.localPosition.x / pageWidth);
            index = Mathf.Clamp(index, 0, content.childCount - 1);
            PageToAnimation(index, settleDuration);
        }

        private float PageX(int index)
        {
            return -index * pageWidth;
        }

        private void RaisePageChanged(int index)
        {
            if (OnPageChanged != null)
            {
                OnPageChanged(index);
            }
        }

        private void KillTween()
        {
            if (m_Tweener != null)
            {
                m_Tweener.Kill();
                m_Tweener = null;
            }
        }
    }
}
