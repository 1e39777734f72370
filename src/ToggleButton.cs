using UnityEngine;

/// <summary>
/// This class works with the settings button to toggle whether the game is 
/// running at a fixed frame rate or not.
/// Runs in edit mode so the layout previews in the editor.
/// </summary>
[RequireComponent(typeof(GUITexture))]
[ExecuteInEditMode]
public class ToggleButton : MonoBehaviour
{
    #region Instance Variables
    public float designWidth = 960f;

    public float designHeight = 640f;
    public Texture normalTexture;
    public Texture toggeledTexture;
    private Texture currentTexture;

    public Rect dimensions;
    private Rect scaledDimensions;

    // Is the button currently toggled?
    private bool toggled;

    // Highlight the button when selected
    public bool dakenOnSelection = true;

    // Scale up button when selected
    public bool scaleUpOnSelection = true;
    public float scaleFactor = 0.1f;
    private float scaling;

    // Class reference is needed to toggle between different 
    public GameObject ClassReference;

    // Different methods needed to set and get the state of the button.
    public string SetterMethod;
    public string GetterMethod;

    public float zOrder;
    #endregion Instance Variables

    #region MonoBehaviour

    void Start()
    {
        currentTexture = normalTexture;

        // Zero scale leaves sizing to pixelInset alone.
        transform.localScale = Vector3.zero;
        transform.hideFlags = HideFlags.NotEditable;

        GetComponent<GUITexture>().hideFlags = HideFlags.NotEditable;
        GetComponent<GUITexture>().texture = currentTexture;


        // Always uses the landscape formula, scaled by the screen height. A width of 100 on
        // 1920x1080 against 960x640 becomes 168.75 px.
        scaledDimensions.width = (dimensions.width) * Screen.height / designHeight * (1 + scaling);
        scaledDimensions.height = (dimensions.height) * Screen.height / designHeight * (1 + scaling);

        scaledDimensions.x = -scaledDimensions.width / 2;
        scaledDimensions.y = -scaledDimensions.height / 2;

        GetComponent<GUITexture>().pixelInset = scaledDimensions;

        transform.position = new Vector3((dimensions.x / designWidth) + (dimensions.width / 2) / designWidth, (dimensions.y / designHeight) + (dimensions.height / 2) / designHeight,zOrder);

        // Sends this object to the getter so the receiver can report state back. A name left
        // unset, null or empty, sends nothing.
        if(ClassReference != null && !string.IsNullOrEmpty(GetterMethod))
        {
            ClassReference.SendMessage(GetterMethod, this.gameObject);
        }

    }

    /// <summary>
    /// The only writer of toggled. It is reachable by SendMessage.
    /// </summary>
    void SetToggeled(bool t)
    {
        toggled = t ;
    }

    void OnRenderObject()
    {
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            Update();
        }
    }

    void Update()
    {
        // Polls the state every frame, so the texture follows changes made elsewhere.
        if (ClassReference != null && !string.IsNullOrEmpty(GetterMethod))
        {
            ClassReference.SendMessage(GetterMethod, this.gameObject);
        }

        if(toggled)
        {
            GetComponent<GUITexture>().texture = toggeledTexture;
        }
        else
        {
            GetComponent<GUITexture>().texture = currentTexture;
        }
        // Lerp the dimensions to get a smooth effect when the button is scaled up

        scaledDimensions.width = Mathf.Lerp(scaledDimensions.width, (dimensions.width) * Screen.height / designHeight * (1 + scaling), 20f * Time.deltaTime);
        // Eases the size at 20 × deltaTime for a smooth press scale-up.
        scaledDimensions.height = Mathf.Lerp(scaledDimensions.height, (dimensions.height) * Screen.height / designHeight * (1 + scaling), 20f * Time.deltaTime);

        scaledDimensions.x = -scaledDimensions.width / 2;
        scaledDimensions.y = -scaledDimensions.height / 2;

        GetComponent<GUITexture>().pixelInset = scaledDimensions;
        // Centre of the design rect as a viewport fraction.
        transform.position = new Vector3((dimensions.x / designWidth) + (dimensions.width / 2) / designWidth, (dimensions.y / designHeight) + (dimensions.height / 2) / designHeight,zOrder);

    }
    #endregion MonoBehaviour

    void OnMouseDown()
    {
        if (GetComponent<GUITexture>().HitTest(Input.mousePosition))
        {
            if (dakenOnSelection)
            {
                float col = Mathf.Lerp(GetComponent<GUITexture>().color.r, 70f / 255f, 40f * Time.deltaTime);
                GetComponent<GUITexture>().color = new Color(col, col, col, 0.5f);
            }
            if (scaleUpOnSelection)
            {
                scaling = scaleFactor;
            }
        }
    }

    void OnMouseUpAsButton()
    {
        if (ClassReference != null && !string.IsNullOrEmpty(SetterMethod))
        {
            // Asks the receiver to flip the state. toggled changes only when it is reported back
            // through SetToggeled.
            ClassReference.SendMessage(SetterMethod, !toggled);
        }
    }

    void OnMouseUp()
    {
        // Restore button default values when released

        if (dakenOnSelection)
        {
            // Restores the normal 0.5 brightness and clears the scaling.
            float col = 0.5f;
            GetComponent<GUITexture>().color = new Color(col, col, col, 0.5f);
        }
        if (scaleUpOnSelection)
        {
            scaling = 0;
        }
    }

}
