/*
 * Checks that a ToggleButton wired to a Settings object by method names shows the texture for the
 * flag Settings reports. AddToggle builds each button with two textures, a 100 by 50 rect and the
 * names Set and Get, then sends Start. The tests drive it with OnMouseUpAsButton and Update
 * messages and compare the shown texture by reference.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Keeps a flag for a ToggleButton: its setter stores the value, its getter reports it back.
/// </summary>
public class Settings : MonoBehaviour
{
    public bool value;

    void Set(bool v)
    {
        value = v;
    }

    void Get(GameObject button)
    {
        // Answers by sending SetToggeled to the asking object, so the reported state is whatever
        // value holds, even when value was set directly.
        button.SendMessage("SetToggeled", value);
    }
}

public class ToggleButtonTests : EngineTest
{
    /// <summary>
    /// Two separate instances, so Assert.Same can tell which one the button shows.
    /// </summary>
    private readonly Texture off = new Texture();
    private readonly Texture on = new Texture();

    private ToggleButton AddToggle(GameObject classReference)
    {
        ToggleButton toggle = new GameObject("Toggle").AddComponent<ToggleButton>();
        toggle.normalTexture = off;
        toggle.toggeledTexture = on;
        toggle.dimensions = new Rect(0, 0, 100, 50);
        toggle.ClassReference = classReference;
        toggle.SetterMethod = "Set";
        toggle.GetterMethod = "Get";
        // Start is sent by hand after the fields are set, as no engine loop runs here.
        toggle.gameObject.SendMessage("Start");
        return toggle;
    }

    [Fact]
    public void ClickAsksForTheFlippedStateAndTheTextureFollowsWhatIsReported()
    {
        Settings settings = new GameObject("Settings").AddComponent<Settings>();
        ToggleButton toggle = AddToggle(settings.gameObject);
        GUITexture gui = toggle.GetComponent<GUITexture>();
        toggle.gameObject.SendMessage("Update");
        Assert.Same(off, gui.texture);
        // Sized by the screen height alone: 1080 / 640.
        Assert.Equal(100 * 1080f / 640f, gui.pixelInset.width, 3);

        toggle.gameObject.SendMessage("OnMouseUpAsButton");
        Assert.True(settings.value);
        toggle.gameObject.SendMessage("Update");
        Assert.Same(on, gui.texture);

        toggle.gameObject.SendMessage("OnMouseUpAsButton");
        Assert.False(settings.value);
        toggle.gameObject.SendMessage("Update");
        Assert.Same(off, gui.texture);

        // A state changed elsewhere shows on the next frame.
        settings.value = true;
        toggle.gameObject.SendMessage("Update");
        Assert.Same(on, gui.texture);
    }

    [Fact]
    public void WithoutClassReferenceAClickLeavesItOff()
    {
        // With no object to send Set or Get to, the test expects the off texture to stay after a
        // click.
        ToggleButton toggle = AddToggle(null);
        toggle.gameObject.SendMessage("OnMouseUpAsButton");
        toggle.gameObject.SendMessage("Update");
        Assert.Same(off, toggle.GetComponent<GUITexture>().texture);
    }
}
