/*
 * Draws a GUITexture button that is laid out against a fixed design resolution and acts when
 * clicked. Start sizes and places the button once. Update eases the size toward its target each
 * frame, pushes the current texture and hides a pause button while time is stopped; in the Windows
 * editor OnRenderObject also calls Update. OnMouseDown swaps the texture, darkens the button and
 * sets scaling, and Update picks that up. OnMouseUpAsButton runs the chosen action, and OnMouseUp
 * undoes the press look.
 */
using UnityEngine;

/// <summary>
/// Runs in edit mode so the layout can be previewed, which means Start and Update also run in the
/// editor.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(GUITexture))]
public class Button : MonoBehaviour
{
    #region Instance Variables

        /// <summary>
        /// Chooses what OnMouseUpAsButton does; None falls to the default case and does nothing.
        /// </summary>
        public enum ButtonActions
    {
        OpenURL,
        LoadScene,
        PauseGame,
        ResumeGame,
        CallFuntion,
        None
    }
        /// <summary>
        /// Reference resolution that dimensions is given in. If the width is larger, sizing uses
        /// the landscape formula; equal sides take the portrait branch.
        /// </summary>
        public float designWidth = 960f;

        public float designHeight = 640f;
        public Texture normalTexture;
        public Texture hoveTexture;
        /// <summary>
        /// Texture that Update pushes to the GUITexture each frame; the press handlers switch it
        /// between normalTexture and hoveTexture.
        /// </summary>
        private Texture currentTexture;

        /// <summary>
        /// Button rectangle in design pixels; x and y map straight to viewport position, so they
        /// count from the bottom left.
        /// </summary>
        public Rect dimensions;

        /// <summary>
        /// On-screen size in pixels, centred on the transform position and eased toward its target
        /// in Update.
        /// </summary>
        private Rect scaledDimensions;

        public bool dakenOnSelection = true;

        // Scale up button when selected
        public bool scaleUpOnSelection = true;
        public float scaleFactor = 0.1f;
        /// <summary>
        /// Either 0 or scaleFactor. The target size is multiplied by 1 + scaling, so 0.1 makes the
        /// button 10% larger while pressed.
        /// </summary>
        private float scaling;

        // What action the button will perform.
        public ButtonActions action = ButtonActions.None;
        /// <summary>
        /// Receiver of SendMessage for CallFuntion, and for PauseGame and ResumeGame when
        /// doAdditionalWork is set; it must be assigned for those cases.
        /// </summary>
        public GameObject ClassReference;

        // When pressed load game scene or open url embedded in the string.
        public string SceneNameOrURL;

        /// <summary>
        /// When false, PauseGame and ResumeGame leave Time.timeScale alone and only send their
        /// message if doAdditionalWork is on.
        /// </summary>
        public bool alterTimeScale = true;

        public bool doAdditionalWork;

        public float zOrder;
        #endregion Instance Variables

        #region MonoBehaviour

        void Start()
        {
            currentTexture = normalTexture;

            // With zero scale, pixelInset alone sets the on-screen size of the GUITexture.
            transform.localScale = Vector3.zero;
            transform.hideFlags = HideFlags.NotEditable;

            GetComponent<GUITexture>().hideFlags = HideFlags.NotEditable;
            GetComponent<GUITexture>().texture = currentTexture;

            // In the landscape branch the designWidth/Screen.width and Screen.width/designWidth
            // factors cancel, leaving dimensions × Screen.height / designHeight. A width of 100 on
            // 1920x1080 against 960x640 gives 168.75 px. scaling is still 0 at this point.
            if (designWidth > designHeight)
            {
                scaledDimensions.width = (dimensions.width * designWidth / Screen.width) * Screen.height / designHeight * (Screen.width / designWidth) * (1 + scaling);
                scaledDimensions.height = (dimensions.height * designWidth / Screen.width) * Screen.height / designHeight * (Screen.width / designWidth) * (1 + scaling);

            }
            else
            {
                scaledDimensions.width = (dimensions.width * designHeight / Screen.height) * Screen.width / designWidth * (Screen.height / designHeight) * (1 + scaling);
                scaledDimensions.height = (dimensions.height * designHeight / Screen.height) * Screen.width / designWidth * (Screen.height / designHeight) * (1 + scaling);

            }

            // Negative half sizes centre the texture on the transform position.
            scaledDimensions.x = -scaledDimensions.width / 2;
            scaledDimensions.y = -scaledDimensions.height / 2;

            GetComponent<GUITexture>().pixelInset = scaledDimensions;

            // Position is the rect centre as a fraction of the design size, in viewport units. An
            // x of 430 and a width of 100 on a 960 design give (430 + 50) / 960 = 0.5, the middle
            // of the screen.
            transform.position = new Vector3((dimensions.x / designWidth) + (dimensions.width / 2) / designWidth, (dimensions.y / designHeight) + (dimensions.height / 2) / designHeight, zOrder);
        }

        /// <summary>
        /// Updates the button and reset its pause state when needed
        /// </summary>
        void OnRenderObject()
        {
            // Drives Update on every render in the Windows editor so the preview follows edits.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                Update();
            }
        }

        void Update()
        {
            GetComponent<GUITexture>().texture = currentTexture;

            if (designWidth > designHeight)
            {
                // Each frame covers 20 × deltaTime of the remaining gap, which is about a third at
                // 60 fps. At a deltaTime of 0.05 or more Lerp clamps t to 1 and the size snaps. A
                // press raises the target, for example from 168.75 to 185.625 with a scaleFactor
                // of 0.1.
                scaledDimensions.width = Mathf.Lerp(scaledDimensions.width, ((dimensions.width * designWidth / Screen.width) * Screen.height / designHeight * (Screen.width / designWidth) * (1 + scaling)), 20f * Time.deltaTime);
                scaledDimensions.height = Mathf.Lerp(scaledDimensions.height, (dimensions.height * designWidth / Screen.width) * Screen.height / designHeight * (Screen.width / designWidth) * (1 + scaling), 20f * Time.deltaTime);
            }
            else
            {
                scaledDimensions.width = Mathf.Lerp(scaledDimensions.width, (dimensions.width * designHeight / Screen.height) * Screen.width / designWidth * (Screen.height / designHeight) * (1 + scaling), 20f * Time.deltaTime);
                scaledDimensions.height = Mathf.Lerp(scaledDimensions.height, (dimensions.height * designHeight / Screen.height) * Screen.width / designWidth * (Screen.height / designHeight) * (1 + scaling), 20f * Time.deltaTime);
            }
            
            scaledDimensions.x = -scaledDimensions.width / 2;
            scaledDimensions.y = -scaledDimensions.height / 2;

            GetComponent<GUITexture>().pixelInset = scaledDimensions;

            transform.position = new Vector3((dimensions.x / designWidth) + (dimensions.width / 2) / designWidth, (dimensions.y / designHeight) + (dimensions.height / 2) / designHeight, zOrder);

            // A pause button hides while timeScale is 0 and reappears only at exactly 1; any other
            // value leaves it as it is.
            if(action == ButtonActions.PauseGame)
            {
                if(Time.timeScale == 0 && GetComponent<GUITexture>().enabled)
                {
                    GetComponent<GUITexture>().enabled = false;
                }
                else if (Time.timeScale == 1 && !GetComponent<GUITexture>().enabled)
                {
                    GetComponent<GUITexture>().enabled = true;
                }
            }
        }

    #endregion MonoBehaviour

    void OnMouseDown()
        {
            // Gives press feedback only when the mouse lies inside the drawn texture.
            if (GetComponent<GUITexture>().HitTest(Input.mousePosition))
            {

                if (hoveTexture)
                {
                    currentTexture = hoveTexture;
                }
                if (dakenOnSelection)
                {
                    // Takes one easing step toward 70/255 per press. From 0.5 at 60 fps, t is
                    // about 0.67 and the gray drops to about 0.35, with alpha kept at 0.5.
                    float col = Mathf.Lerp(GetComponent<GUITexture>().color.r, 70f / 255f, 40f * Time.deltaTime);
                    GetComponent<GUITexture>().color = new Color(col, col, col, 0.5f);
                }
                if (scaleUpOnSelection)
                {
                    scaling = scaleFactor;
                }
            }
        }

        /// <summary>
        /// Fires only when the release lands on the same button as the press. SceneNameOrURL serves
        /// as a scene name, a URL or a message name, depending on action.
        /// </summary>
        void OnMouseUpAsButton()
        {
            switch (action)
            {
                case ButtonActions.LoadScene:
                    Application.LoadLevel(SceneNameOrURL);
                    break;
                case ButtonActions.OpenURL:
                    Application.OpenURL(SceneNameOrURL);
                    break;
                case ButtonActions.CallFuntion:
                    {
                        ClassReference.SendMessage(SceneNameOrURL);
                        break;
                    }
                case ButtonActions.PauseGame:
                    {
                        // The message is sent before timeScale changes, so its receiver still sees
                        // the running time scale.
                        if(doAdditionalWork)
                        {
                            ClassReference.SendMessage(SceneNameOrURL);
                        }
                        if (alterTimeScale)
                        {
                            // Stopping time makes Update on a PauseGame button hide that button.
                            Time.timeScale = 0;
                        }
                        break;
                    }
                case ButtonActions.ResumeGame:
                    {
                        if(doAdditionalWork)
                        {
                            ClassReference.SendMessage(SceneNameOrURL);
                        }
                        if(alterTimeScale)
                        {
                            // Exactly 1 is the value the PauseGame button's Update waits for
                            // before showing itself again.
                            Time.timeScale = 1;
                        }
                        break;
                    }
                default:
                    break;
            }
        }

        void OnMouseUp()
        {
            // Without hoveTexture, currentTexture never left normalTexture, so there is nothing to
            // restore.
            if(hoveTexture)
            {
                currentTexture = normalTexture;
            }
            if (dakenOnSelection)
            {
                // Restores the normal 0.5 brightness and drops the press scaling.
                float col = 0.5f;
                GetComponent<GUITexture>().color = new Color(col, col, col, 0.5f);
            }
            if (scaleUpOnSelection)
            {
                scaling = 0;
            }
        }
    }
