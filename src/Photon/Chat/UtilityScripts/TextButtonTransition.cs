using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Photon.Chat.UtilityScripts
{
    /// <summary>
    /// Changes the color of any Text on pointer enter and exit.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class TextButtonTransition : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        private Text _text;

        public Selectable Selectable;

        /// <summary>Color of the text when the pointer is not over it.</summary>
        public Color NormalColor = Color.white;

        /// <summary>Color of the text when the pointer is over it.</summary>
        public Color HoverColor = Color.black;

        /// <summary>
        /// RequireComponent guarantees a Text on this object, so the cached reference is never
        /// missing.
        /// </summary>
        public void Awake()
        {
            this._text = this.GetComponent<Text>();
        }

        public void OnEnable()
        {
            // Resetting on enable and disable keeps the hover colour from sticking when the object
            // is toggled while hovered.
            this._text.color = this.NormalColor;
        }

        public void OnDisable()
        {
            this._text.color = this.NormalColor;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            // With no Selectable assigned the text always reacts; otherwise it reacts only while
            // the Selectable is interactable.
            if (this.Selectable == null || this.Selectable.IsInteractable())
            {
                this._text.color = this.HoverColor;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // Exit is gated too, so the hover colour remains if the Selectable stops being
            // interactable while hovered.
            if (this.Selectable == null || this.Selectable.IsInteractable())
            {
                this._text.color = this.NormalColor;
            }
        }
    }
}
