/*
 * Draws a GUITexture button against a design resolution and acts on click, as Button does, but
 * with a direct size formula. The size is dimensions times Screen.height / designHeight for a
 * landscape design, or times Screen.width / designWidth otherwise, then times 1 + scaling. Start
 * sizes and places the button. Update eases it toward that size and hides a pause button while
 * time is stopped; in the Windows editor OnRenderObject also calls Update. The press handlers set
 * the texture, gray and scaling that Update uses, and OnMouseUpAsButton runs the chosen action.
 */
using UnityEngine;


/// <summary>
/// Every method calls GetComponent&lt;GUITexture&gt; with no null check, so this attribute keeps
/// the component present.
/// </summary>
[RequireComponent(typeof(GUITexture))]
[ExecuteInEditMode]
public class Button2 : MonoBehaviour
{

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
    public float designWidth = 960f;

    public float designHeight = 640f;
    public Texture normalTexture;
    public Texture hoveTexture;
    private Texture currentTexture;

    /// <summary>
    /// Rect in design pixels; x and y map to viewport position counted from the bottom left.
    /// </summary>
    public Rect dimensions;

    private Rect scaledDimensions;

    public bool dakenOnSelection = true;

    // Scale up button when selected
    public bool scaleUpOnSelection = true;
    public float scaleFactor = 0.1f;
    /// <summary>
    /// Either 0 or scaleFactor, applied as 1 + scaling to the target size.
    /// </summary>
    private float scaling;

    // What action the button will perform.
    public ButtonActions action = ButtonActions.None;
    /// <summary>
    /// Must be set for CallFuntion, and for PauseGame or ResumeGame when doAdditionalWork is on.
    /// </summary>
    public GameObject ClassReference;
    // When pressed load game scene or open url embedded in the string.
    public string SceneNameOrURL;

    public bool alterTimeScale = true;

    public bool doAdditionalWork;

    public float zOrder;

    void Start()
    {
        currentTexture = normalTexture;

        // Zero scale leaves pixelInset alone to set the pixel size.
        transform.localScale = Vector3.zero;
        transform.hideFlags = HideFlags.NotEditable;

        GetComponent<GUITexture>().hideFlags = HideFlags.NotEditable;
        GetComponent<GUITexture>().texture = currentTexture;

        if (designWidth > designHeight)
        {
            // Scales by the screen height. With a 960x640 design on 1920x1080, a width of 100
            // becomes 100 × 1080/640 = 168.75 px.
            scaledDimensions.width = (dimensions.width) * Screen.height / designHeight * (1 + scaling);
            scaledDimensions.height = (dimensions.height) * Screen.height / designHeight * (1 + scaling);

        }
        else
        {
            // Portrait or square designs scale by width. A width of 100 on 1080x1920 against
            // 640x960 gives 100 × 1080/640 = 168.75 px.
            scaledDimensions.width = (dimensions.width) * Screen.width / designWidth * (1 + scaling);
            scaledDimensions.height = (dimensions.height) * Screen.width / designWidth * (1 + scaling);

        }
        // Negative half sizes centre the texture on the position.
        scaledDimensions.x = -scaledDimensions.width / 2;
        scaledDimensions.y = -scaledDimensions.height / 2;

        GetComponent<GUITexture>().pixelInset = scaledDimensions;

        // Viewport position of the rect centre: (430 + 50) / 960 = 0.5 puts the button mid-screen.
        transform.position = new Vector3((dimensions.x / designWidth) + (dimensions.width / 2) / designWidth, (dimensions.y / designHeight) + (dimensions.height / 2) / designHeight, zOrder);
    }

    /// <summary>
    /// Updates the button and reset its pause state when needed
    /// </summary>
    void OnRenderObject()
    {
        // Keeps the preview updating on each render in the Windows editor.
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
            // Covers 20 × deltaTime of the gap each frame, about a third at 60 fps. Lerp clamps t
            // at 1, so slow frames snap straight to the target.
            scaledDimensions.width = Mathf.Lerp(scaledDimensions.width, (dimensions.width) * Screen.height / designHeight * (1 + scaling), 20f * Time.deltaTime);
            scaledDimensions.height = Mathf.Lerp(scaledDimensions.height, (dimensions.height) * Screen.height / designHeight * (1 + scaling), 20f * Time.deltaTime);
        }
        else
        {
            scaledDimensions.width = Mathf.Lerp(scaledDimensions.width, (dimensions.width) * Screen.width / designWidth * (1 + scaling), 20f * Time.deltaTime);
            scaledDimensions.height = Mathf.Lerp(scaledDimensions.height, (dimensions.height) * Screen.width / designWidth * (1 + scaling), 20f * Time.deltaTime);
        }

        scaledDimensions.x = -scaledDimensions.width / 2;
        scaledDimensions.y = -scaledDimensions.height / 2;

        GetComponent<GUITexture>().pixelInset = scaledDimensions;

        transform.position = new Vector3((dimensions.x / designWidth) + (dimensions.width / 2) / designWidth, (dimensions.y / designHeight) + (dimensions.height / 2) / designHeight, zOrder);

        // A pause button hides at timeScale 0 and reappears only at exactly 1.
        if (action == ButtonActions.PauseGame)
        {
            if (Time.timeScale == 0 && GetComponent<GUITexture>().enabled)
            {
                GetComponent<GUITexture>().enabled = false;
            }
            else if (Time.timeScale == 1 && !GetComponent<GUITexture>().enabled)
            {
                GetComponent<GUITexture>().enabled = true;
            }
        }
    }

    void OnMouseDown()
    {
        // Only presses inside the drawn texture give feedback.
        if (GetComponent<GUITexture>().HitTest(Input.mousePosition))
        {

            if (hoveTexture)
            {
                currentTexture = hoveTexture;
            }
            if (dakenOnSelection)
            {
                // One easing step toward 70/255 per press, from 0.5 to about 0.35 at 60 fps.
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
    /// Fires only when the release lands on the button that was pressed; SceneNameOrURL holds the
    /// scene, URL or message name.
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
                    ClassReference.SendMessage( SceneNameOrURL);
                    break;
                }
            case ButtonActions.PauseGame:
                {
                    if (doAdditionalWork)
                    {
                        ClassReference.SendMessage( SceneNameOrURL);
                    }
                    if (alterTimeScale)
                    {
                        // Stopping time makes a PauseGame button hide itself in Update.
                        Time.timeScale = 0;
                    }
                    break;
                }
            case ButtonActions.ResumeGame:
                {
                    if (doAdditionalWork)
                    {
                        ClassReference.SendMessage( SceneNameOrURL);
                    }
                    if (alterTimeScale)
                    {
                        // Exactly 1 is the value that brings a hidden pause button back.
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
        // Without hoveTexture the texture never changed, so there is nothing to restore.
        if (hoveTexture)
        {
            currentTexture = normalTexture;
        }
        if (dakenOnSelection)
        {
            // Restores the normal 0.5 brightness and clears the press scaling.
            float col = 0.5f;
            GetComponent<GUITexture>().color = new Color(col, col, col, 0.5f);
        }
        if (scaleUpOnSelection)
        {
            scaling = 0;
        }
    }
}
