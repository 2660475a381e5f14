// Stand-in for the engine's UI components (UnityEngine.Canvas and UnityEngine.UI: Graphic, Text,
// Image, RawImage, Button, ScrollRect, Mask, GraphicRaycaster). Nothing is drawn: they keep the state the
// game's scripts set and read. State lives in public fields so that Instantiate copies it.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        private int fadeId;

        /// <summary>Eases the colour's alpha to <paramref name="alpha"/> over duration seconds of game
        /// time; a later call replaces a running fade.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeId++;
            if (duration <= 0 || !gameObject.activeInHierarchy)
            {
                color.a = alpha;
                return;
            }
            StartCoroutine(FadeAlpha(fadeId, alpha, duration));
        }

        IEnumerator FadeAlpha(int id, float alpha, float duration)
        {
            float start = color.a;
            float t = 0;
            while (t < 1 && id == fadeId)
            {
                t += Time.deltaTime / duration;
                color.a = Mathf.Lerp(start, alpha, t);
                yield return null;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture2D texture;
    }

    public class Button : MonoBehaviour
    {
    }

    public class Mask : MonoBehaviour
    {
        public bool showMaskGraphic = true;
    }

    public class ScrollRect : MonoBehaviour
    {
        public enum MovementType { Unrestricted, Elastic }

        public RectTransform content;
        public MovementType movementType = MovementType.Elastic;
        public bool vertical = true;
        /// <summary>Kept only: nothing is laid out, so the content does not move.</summary>
        public float verticalNormalizedPosition;
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        /// <summary>Adds nothing: a touch hits no UI in this stand-in.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
        }
    }
}
