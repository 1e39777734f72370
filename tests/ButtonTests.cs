/*
 * Runs one set of xUnit checks against both Button and Button2: each of the two empty classes
 * above closes ButtonTests over one type, so every test runs once per button. The tests reach the
 * button's fields through dynamic, because T is known only as a MonoBehaviour. They then drive the
 * component with SendMessage as the engine would: Start, Update, OnRenderObject and the mouse
 * messages. EngineTest resets the screen to 1920x1080, the clock, the time scale and the platform
 * before each test, and captures standard output, where scene loads and opened URLs are printed.
 */
using System;
using UnityEngine;
using Xunit;

public class ButtonTest : ButtonTests<Button>
{
}

public class Button2Test : ButtonTests<Button2>
{
}

/// <summary>
/// The jobs that Button and Button2 share, driven as the engine drives them. A 100x50 rect at the
/// origin of the design is used throughout.
/// </summary>
public abstract class ButtonTests<T> : EngineTest where T : MonoBehaviour, new()
{
    // Pixels a design unit becomes on 1920x1080 against 960x640, or on 1080x1920 against 640x960:
    // one screen ratio, 1080 / 640, for both buttons.
    private const float Scale = 1080f / 640f;

    /// <summary>
    /// Fields are set before Start is sent, so Start sees them. The action name is parsed into T's
    /// nested ButtonActions enum, so a name missing from that enum makes Enum.Parse throw before
    /// any button is started.
    /// </summary>
    private static T AddButton(string action, string sceneNameOrURL = null, GameObject classReference = null)
    {
        T button = new GameObject("Button").AddComponent<T>();
        dynamic fields = button;
        fields.dimensions = new Rect(0, 0, 100, 50);
        fields.action = (dynamic)Enum.Parse(typeof(T).GetNestedType("ButtonActions"), action);
        fields.SceneNameOrURL = sceneNameOrURL;
        fields.ClassReference = classReference;
        button.gameObject.SendMessage("Start");
        return button;
    }

    /// <summary>
    /// Sends only OnMouseUpAsButton, with no press first, so these tests see what a release alone
    /// triggers.
    /// </summary>
    private static void Release(T button)
    {
        button.gameObject.SendMessage("OnMouseUpAsButton");
    }

    /// <summary>
    /// In each row the width ratio is 2 and the height ratio 1.6875, so Scale is the smaller of the
    /// two either way; a 100-unit width becomes 168.75 pixels.
    /// </summary>
    [Theory]
    [InlineData(960, 640, 1920, 1080)]
    [InlineData(640, 960, 1080, 1920)]
    public void LaysOutFromTheDesignRectAndEasesOnUpdate(float designWidth, float designHeight, int screenWidth, int screenHeight)
    {
        Screen.width = screenWidth;
        Screen.height = screenHeight;
        T button = new GameObject("Button").AddComponent<T>();
        dynamic fields = button;
        fields.designWidth = designWidth;
        fields.designHeight = designHeight;
        fields.dimensions = new Rect(0, 0, 100, 50);
        fields.zOrder = 2f;
        GUITexture gui = button.GetComponent<GUITexture>();

        button.gameObject.SendMessage("Start");
        // The inset is centred on the transform: x is minus half the width, -50 × 1.6875 =
        // -84.375, and y is minus half the height.
        Assert.Equal(-50 * Scale, gui.pixelInset.x, 3);
        Assert.Equal(-25 * Scale, gui.pixelInset.y, 3);
        Assert.Equal(100 * Scale, gui.pixelInset.width, 3);
        Assert.Equal(50 * Scale, gui.pixelInset.height, 3);
        // The transform holds the rect's centre as a fraction of the design size, 50 / 960 in the
        // first row, with zOrder as z.
        Assert.Equal(50 / designWidth, button.transform.position.x, 5);
        Assert.Equal(25 / designHeight, button.transform.position.y, 5);
        Assert.Equal(2f, button.transform.position.z);

        // Half way to the new size at 20 × 0.025 a frame; OnRenderObject steps it only in the
        // Windows editor.
        fields.dimensions = new Rect(0, 0, 200, 100);
        Time.deltaTime = 0.025f;
        button.gameObject.SendMessage("Update");
        // From 100 to 200 units, half way is 150 units, or 253.125 pixels.
        Assert.Equal(150 * Scale, gui.pixelInset.width, 3);
        // On the default LinuxPlayer platform OnRenderObject changes nothing. In the Windows
        // editor it takes another half step, 150 to 175, and the inset stays centred at -87.5
        // units.
        button.gameObject.SendMessage("OnRenderObject");
        Assert.Equal(150 * Scale, gui.pixelInset.width, 3);
        Application.platform = RuntimePlatform.WindowsEditor;
        button.gameObject.SendMessage("OnRenderObject");
        Assert.Equal(175 * Scale, gui.pixelInset.width, 3);
        Assert.Equal(-87.5 * Scale, gui.pixelInset.x, 3);
    }

    [Fact]
    public void PressOverItDarkensScalesUpAndSwapsTextureUntilReleased()
    {
        T button = AddButton("None");
        dynamic fields = button;
        Texture normal = new Texture();
        Texture hover = new Texture();
        fields.normalTexture = normal;
        fields.hoveTexture = hover;
        // Start is sent again because AddButton started the button before the textures were
        // assigned.
        button.gameObject.SendMessage("Start");
        GUITexture gui = button.GetComponent<GUITexture>();

        // The rect spans about x 15.6 to 184.4 and y 0 to 84.4 pixels, so a press at (1000, 1000)
        // lies outside it and leaves texture, colour and size unchanged.
        Input.mousePosition = new Vector3(1000, 1000, 0);
        button.gameObject.SendMessage("OnMouseDown");
        button.gameObject.SendMessage("Update");
        Assert.Same(normal, gui.texture);
        Assert.Equal(0.5f, gui.color.r);
        Assert.Equal(100 * Scale, gui.pixelInset.width, 3);

        // The centre of the button: its viewport position times the screen.
        Input.mousePosition = new Vector3(100, 42.1875f, 0);
        button.gameObject.SendMessage("OnMouseDown");
        button.gameObject.SendMessage("Update");
        Assert.Same(hover, gui.texture);
        // One Update of 0.0125 s is expected to take red half way from 0.5 toward 70/255, about
        // 0.387, while alpha stays 0.5 and the width grows by 2.5 percent.
        float dark = 0.5f + (70f / 255f - 0.5f) * 0.5f;
        Assert.Equal(dark, gui.color.r, 5);
        Assert.Equal(0.5f, gui.color.a);
        Assert.Equal(100 * Scale * 1.025f, gui.pixelInset.width, 3);

        button.gameObject.SendMessage("OnMouseUp");
        // After OnMouseUp, 100 frames of 0.0125 s are expected to bring texture, colour and size
        // back to their resting values within the tolerances.
        for (int frame = 0; frame < 100; frame++)
        {
            button.gameObject.SendMessage("Update");
        }
        Assert.Same(normal, gui.texture);
        Assert.Equal(0.5f, gui.color.r, 5);
        Assert.Equal(100 * Scale, gui.pixelInset.width, 3);
    }

    [Fact]
    public void ReleaseLoadsTheSceneOpensTheUrlOrSendsTheMessage()
    {
        Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();

        // Each button is released once. Only the LoadScene and OpenURL buttons add to output, and
        // the None button sends nothing even though it has a receiver and a method name.
        Release(AddButton("LoadScene", "Level1"));
        Release(AddButton("OpenURL", "https://example.org/more"));
        Release(AddButton("CallFuntion", "Notify", receiver.gameObject));
        Release(AddButton("None", "Notify", receiver.gameObject));

        Assert.Equal("LoadLevel Level1" + Environment.NewLine + "OpenURL https://example.org/more" + Environment.NewLine, output.ToString());
        // The single entry is the CallFuntion button's Notify, recorded at time scale 1.
        Assert.Equal(new[] { 1f }, receiver.calls);
        // A CallFuntion button with no ClassReference is expected to throw NullReferenceException
        // on release.
        Assert.Throws<NullReferenceException>(() => Release(AddButton("CallFuntion", "Notify")));
    }

    [Fact]
    public void PauseSendsItsMessageThenStopsTimeAndHidesUntilResumed()
    {
        Receiver receiver = new GameObject("Receiver").AddComponent<Receiver>();
        T pause = AddButton("PauseGame", "Notify", receiver.gameObject);
        T resume = AddButton("ResumeGame", "Notify", receiver.gameObject);
        ((dynamic)pause).doAdditionalWork = true;
        ((dynamic)resume).doAdditionalWork = true;
        GUITexture gui = pause.GetComponent<GUITexture>();

        // Release sets the time scale at once, but the pause button is hidden only at its next
        // Update.
        Release(pause);
        Assert.Equal(0f, Time.timeScale);
        pause.gameObject.SendMessage("Update");
        Assert.False(gui.enabled);

        Release(resume);
        Assert.Equal(1f, Time.timeScale);
        pause.gameObject.SendMessage("Update");
        Assert.True(gui.enabled);

        // Each message came before its change of time scale.
        Assert.Equal(new[] { 1f, 0f }, receiver.calls);
    }

    [Fact]
    public void PauseLeavesTimeAndVisibilityAloneWhereItIsNotToTouchThem()
    {
        T pause = AddButton("PauseGame");
        ((dynamic)pause).alterTimeScale = false;
        GUITexture gui = pause.GetComponent<GUITexture>();

        // With alterTimeScale false, release leaves the scale at 1. The scale is then set by hand:
        // an Update at 0 hides the button, and another Update at 0.5 does not show it again.
        Release(pause);
        Assert.Equal(1f, Time.timeScale);

        Time.timeScale = 0;
        pause.gameObject.SendMessage("Update");
        Time.timeScale = 0.5f;
        pause.gameObject.SendMessage("Update");
        Assert.False(gui.enabled);
    }
}
