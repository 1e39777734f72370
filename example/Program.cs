// Does the engine's part for the scripts: builds one scene in code, sends Start once, then runs
// frames and clicks as the engine would. Arguments: the screen width and height (960 640).
using System;
using System.Reflection;
using MimeVex;
using UnityEngine;

Screen.width = args.Length > 0 ? int.Parse(args[0]) : 960;
Screen.height = args.Length > 1 ? int.Parse(args[1]) : 640;

Button pause = new GameObject("Pause").AddComponent<Button>();
pause.dimensions = new Rect(880, 560, 64, 64);
pause.action = Button.ButtonActions.PauseGame;

Button2 resume = new GameObject("Resume").AddComponent<Button2>();
resume.dimensions = new Rect(416, 256, 128, 128);
resume.action = Button2.ButtonActions.ResumeGame;

Settings settings = new GameObject("Settings").AddComponent<Settings>();
ToggleButton toggle = new GameObject("FixedFrameRate").AddComponent<ToggleButton>();
toggle.dimensions = new Rect(16, 560, 64, 64);
toggle.normalTexture = new Texture { name = "off" };
toggle.toggeledTexture = new Texture { name = "on" };
toggle.ClassReference = settings.gameObject;
toggle.SetterMethod = "SetFixedFrameRate";
toggle.GetterMethod = "GetFixedFrameRate";

GameObject player = new GameObject("Player");
GameObject cameraObject = new GameObject("Main Camera");
Camera camera = cameraObject.AddComponent<Camera>();
camera.farClipPlane = 300;
SecondayAngleSmoothFollow follow = cameraObject.AddComponent<SecondayAngleSmoothFollow>();
follow.target = player.transform;
TrafficManager traffic = player.AddComponent<TrafficManager>();
traffic.mainCamera = camera;
traffic.Player = player.transform;
traffic.xAxisLanes = new[] { -3f, 0f, 3f };
traffic.cars = new[] { new GameObject("Car") };

GameObject[] scene = { pause.gameObject, resume.gameObject, toggle.gameObject, settings.gameObject, player, cameraObject };
foreach (GameObject go in scene)
{
    go.SendMessage("Start");
}

// The level is the traffic's own, read as the editor's debug inspector shows it.
FieldInfo level = typeof(TrafficManager).GetField("defficultyLevel", BindingFlags.Instance | BindingFlags.NonPublic);
int shownLevel = 0;

Frames(25);
ShowButton(pause.gameObject);
ShowButton(resume.gameObject);

Click(pause.gameObject);
Frames(1);
Console.WriteLine("after pause: time scale " + Time.timeScale);
ShowButton(pause.gameObject);
Click(resume.gameObject);
Frames(1);
Console.WriteLine("after resume: time scale " + Time.timeScale);
ShowButton(pause.gameObject);

for (int click = 0; click < 2; click++)
{
    Click(toggle.gameObject);
    Frames(1);
    Console.WriteLine("toggle: fixed frame rate " + settings.fixedFrameRate + ", texture " + toggle.GetComponent<GUITexture>().texture.name);
}

Input.acceleration = new Vector3(0.3f, -0.4f, -0.85f);
ShowAccelerometer("tilted");
BririVex.Caliberate();
ShowAccelerometer("after Caliberate");

// 70 s of play: cars spawn faster once the level rises after the first minute.
Frames(3500);
ShowCamera("following");
follow.SecondaryView = true;
follow.ZoomIn = true;
Frames(500);
ShowCamera("secondary view, zoomed");

// One frame: Update on every object, then LateUpdate, with the clock at 50 frames a second.
void Frames(int count)
{
    for (int frame = 0; frame < count; frame++)
    {
        Time.deltaTime = 0.02f * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (GameObject go in scene)
        {
            go.SendMessage("Update");
        }
        foreach (GameObject go in scene)
        {
            go.SendMessage("LateUpdate");
        }
        int trafficLevel = (int)level.GetValue(traffic);
        if (trafficLevel != shownLevel)
        {
            shownLevel = trafficLevel;
            Console.WriteLine("level " + shownLevel + " at " + Time.time.ToString("F2") + " s");
        }
    }
}

// The engine's click: the pointer over the button's centre, then press, release on it, release.
void Click(GameObject button)
{
    Input.mousePosition = new Vector3(button.transform.position.x * Screen.width, button.transform.position.y * Screen.height, 0);
    button.SendMessage("OnMouseDown");
    button.SendMessage("OnMouseUpAsButton");
    button.SendMessage("OnMouseUp");
}

void ShowButton(GameObject button)
{
    GUITexture gui = button.GetComponent<GUITexture>();
    Rect rect = gui.GetScreenRect();
    Console.WriteLine(button.name + ": pixel rect x " + rect.x.ToString("F1") + " y " + rect.y.ToString("F1") + " width " + rect.width.ToString("F1") + " height " + rect.height.ToString("F1") + ", shown " + gui.enabled);
}

// Filtered once a frame, as a game reads it: first at once, then after 500 frames.
void ShowAccelerometer(string when)
{
    Vector3 first = new Vector3(BririVex.x, BririVex.y, BririVex.z);
    Vector3 settled = first;
    for (int frame = 1; frame < 500; frame++)
    {
        settled = new Vector3(BririVex.x, BririVex.y, BririVex.z);
    }
    Console.WriteLine("accelerometer " + when + ": raw " + new Vector3(BririVex.rawX, BririVex.rawY, BririVex.rawZ) + ", filtered " + first + " at once, " + settled + " after 500 frames");
}

void ShowCamera(string view)
{
    Console.WriteLine("camera, " + view + ": position " + cameraObject.transform.position + ", heading " + cameraObject.transform.eulerAngles.y.ToString("F1") + ", field of view " + camera.fieldOfView.ToString("F1"));
}

/// <summary>
/// Keeps the fixed-frame-rate setting that the ToggleButton shows and flips.
/// </summary>
class Settings : MonoBehaviour
{
    public bool fixedFrameRate;

    void SetFixedFrameRate(bool value)
    {
        fixedFrameRate = value;
    }

    void GetFixedFrameRate(GameObject button)
    {
        button.SendMessage("SetToggeled", fixedFrameRate);
    }
}
