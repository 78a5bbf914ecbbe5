/*
 * Swaps a UI button between a default and a hover look on pointer events. Entering or pressing
 * shows the hover sprite with black or red text, and leaving or releasing restores the default
 * sprite with white text. All four handlers do nothing while canChange is false, so the button
 * keeps whatever look it had when the flag was cleared.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
namespace com.NorleNex.ZombieApocalypse
{
    public class ButtonCheck : MonoBehaviour,
   
        IPointerEnterHandler,
        IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        
        public Image buttonBackground;
        public Text textBTN;

        /// <summary>
        /// Clearing this freezes the current sprite and text color, so clearing it mid-hover leaves
        /// the hover look in place.
        /// </summary>
        public bool canChange = true;
        public Sprite buttonDefault;
        public Sprite buttonHover;
        public bool isIndieGogo;
        // Start is called before the first frame update
        void Start()
        {
           
            // Only the sprite is reset here; the text color stays as set in the editor until the
            // first pointer event.
            buttonBackground.sprite = buttonDefault;
            }

        public void OnPointerEnter(PointerEventData eventData)
        {

            if (canChange)
            {
                // Black by default, red when the last bool field is set; the same choice is
                // repeated on pointer down.
                if (!isIndieGogo)
                {
                    textBTN.color = Color.black;
                }
                else
                {
                    textBTN.color = Color.red;
                }
                buttonBackground.sprite = buttonHover;
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (canChange)
            {
                textBTN.color = Color.white;
                buttonBackground.sprite = buttonDefault;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (canChange)
            {
                if (!isIndieGogo)
                {
                    textBTN.color = Color.black;
                }
                else
                {
                    textBTN.color = Color.red;
                }
                buttonBackground.sprite = buttonHover;
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (canChange)
            {
                textBTN.color = Color.white;
                buttonBackground.sprite = buttonDefault;
            }
        }
    }
}
