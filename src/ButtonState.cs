/*
 * Swaps the sprite on a UI Image to match pointer state (normal, hover, pressed, disabled) and
 * plays a click sound on press. The four pointer handlers share the OnHover and OnPressed flags,
 * so leaving while held and coming back shows Pressed again, and releasing over the button shows
 * Hover. Enabled and Disabled switch both the sprite and Button.interactable, and while OnDisabled
 * is true every pointer handler does nothing. Pulsate is a separate endless scale animation that a
 * caller starts.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MelsaVo
{
    public class ButtonState : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {    
        [SerializeField] private Image buttonImage;
        [SerializeField] private Button currentButton;
    
        [Header("Sprites")]
        [SerializeField] private Sprite normal;
        [SerializeField] private Sprite hover;
        [SerializeField] private Sprite pressed;
        [SerializeField] private Sprite disable;

        /// <summary>
        /// Runtime-only flags: they are private and have no SerializeField, so Unity does not save
        /// them.
        /// </summary>
        [HideInInspector] private bool onNormal;
        [HideInInspector] private bool onHover;
        [HideInInspector] private bool onPressed;
        [HideInInspector] private bool onDisabled;        
        #region Properties

        public Image ButtonImage { get => buttonImage; set => buttonImage = value; }
        public Button CurrentButton { get => currentButton; set => currentButton = value; }
        public Sprite Normal { get => normal; set => normal = value; }
        public Sprite Hover { get => hover; set => hover = value; }
        public Sprite Pressed { get => pressed; set => pressed = value; }
        public Sprite Disable { get => disable; set => disable = value; }

        public bool OnNormal { get => onNormal; set => onNormal = value; }
        public bool OnHover { get => onHover; set => onHover = value; }
        public bool OnPressed { get => onPressed; set => onPressed = value; }
        public bool OnDisabled { get => onDisabled; set => onDisabled = value; }

        #endregion
	
        
        /// <summary>
        /// Falls back to components on the same GameObject when no references were set in the
        /// Inspector. Awake runs before OnEnable, which reads ButtonImage.
        /// </summary>
        private void Awake()
        {
            if (ButtonImage == null)
                ButtonImage = GetComponent<Image>();
            
            if (CurrentButton == null)
                CurrentButton = GetComponent<Button>();
        }

        /// <summary>
        /// Resets the look on every activation so a stale hover or press sprite is not shown; press
        /// and disabled flags stay as they were, and a disabled button keeps its disabled sprite.
        /// </summary>
        private void OnEnable()
        {
            ButtonImage.sprite = OnDisabled ? Disable : Normal;
            
            OnHover = false;    
        } 
    
        public void OnPointerDown(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                ButtonImage.sprite = Pressed;            
                // Stays true until pointer up, so OnPointerEnter can bring back the pressed sprite
                // if the pointer left and returned while still held.
                OnPressed = true; 
            
                AudioController.PlaySound(AudioKey.Click);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if(!OnDisabled)
            {
                // Releasing while still over the button shows Hover, and releasing elsewhere shows
                // Normal.
                if (OnHover)
                    ButtonImage.sprite = Hover;
                              
                else 
                    ButtonImage.sprite = Normal;
                
                OnPressed = false;
            }
        }
    
        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                if (OnPressed)
                    ButtonImage.sprite = Pressed;
                
                else
                    ButtonImage.sprite = Hover;
                
                OnHover = true;  
            }      
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!OnDisabled)
            {
                // Leaving always shows Normal, even while pressed, and OnPressed stays set for a
                // later re-entry.
                ButtonImage.sprite = Normal;
                OnHover = false;
            }
        }
        
        /// <summary>
        /// Clears every flag so no stale press or hover carries over, then restores the normal
        /// sprite and interactivity.
        /// </summary>
        public void Enabled()
        {
            OnPressed = false;
            OnHover = false;
            OnDisabled = false;
            
            if (ButtonImage != null)
                ButtonImage.sprite = normal;
            
            if (CurrentButton != null)
                CurrentButton.interactable = true;
        }
    
        public void Disabled()
        {
            ButtonImage.sprite = Disable;
            OnDisabled = true;
            
            if (CurrentButton != null)
                CurrentButton.interactable = false;
        }

        /// <summary>
        /// Endless coroutine that grows the scale toward 1.1 and shrinks it back to 1, moving at
        /// most 0.01 in vector length each frame. From (1,1,1) the distance to (1.1,1.1,1.1) is
        /// about 0.173, so each half cycle takes about 18 frames. It ends only when stopped or when
        /// the object is deactivated.
        /// </summary>
        public IEnumerator Pulsate()
        {
        
            bool growing = true;

            while (true)
            {
                if (growing)
                {
                    // Once within one step, MoveTowards returns the target exactly, so this
                    // comparison eventually fails and the direction flips.
                    if (gameObject.transform.localScale != new Vector3(1.1f, 1.1f, 1.1f))
                        gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1.1f, 1.1f, 1.1f), 0.01f);
                    else
                        growing = false;            
                }
                else
                {
                    if (gameObject.transform.localScale != new Vector3(1f, 1f, 1f))
                        gameObject.transform.localScale = Vector3.MoveTowards(gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 0.01f);
                    else
                        growing = true;            
                }
                yield return null;
            }
        }
    }
}
