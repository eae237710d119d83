// Stand-in for the Unity player: wakes a scene built in code (Scenes.cs), runs its frames, takes the
// user's typed commands (click, key, drag, scroll, swipe, frames, quit) and prints the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Every frame advances the clock by this fixed step, whereas Unity's frame time varies from
    /// frame to frame.
    /// </summary>
    private const float FrameTime = 1f / 60f;

    private readonly GameObject canvas;
    private readonly UnityAction pointerDown;

    private Player(GameObject canvas, UnityAction pointerDown)
    {
        this.canvas = canvas;
        this.pointerDown = pointerDown;
        Engine.Load(canvas);
    }

    public static Player Profiler()
    {
        return new Player(Scenes.Profiler(), null);
    }

    public static Player Planner()
    {
        (GameObject canvas, UnityAction pointerDown) = Scenes.Planner();
        return new Player(canvas, pointerDown);
    }

    static void Main(string[] args)
    {
        Player player = args.Length > 0 && args[0] == "planner" ? Planner() : Profiler();
        Console.Write(player.Show());
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            if (line.Trim() == "")
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                player.Do(line);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            Console.Write(player.Show());
        }
    }

    /// <summary>
    /// Runs one command, then returns the screen.
    /// </summary>
    public string Do(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words[0])
        {
            case "click":
                Click(Find(words[1], true, words.Length > 2 ? int.Parse(words[2]) : 1));
                Frame();
                break;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                Frame();
                break;
            case "drag":
                ScrollRect dragged = ScrollRectAt(words[1]);
                // Unity's PointerEventData needs an EventSystem in its constructor, and Unity's
                // ScrollRect drags by eventData.position, which stays unset here; only the delta
                // is given, and the four handlers are called directly in the order Unity's event
                // system calls them.
                PointerEventData drag = new PointerEventData { delta = new Vector2(Number(words[2]), Number(words[3])) };
                dragged.OnInitializePotentialDrag(drag);
                dragged.OnBeginDrag(drag);
                dragged.OnDrag(drag);
                dragged.OnEndDrag(drag);
                Frame();
                break;
            case "scroll":
                ScrollRectAt(words[1]).OnScroll(new PointerEventData { scrollDelta = new Vector2(0, Number(words[2])) });
                Frame();
                break;
            case "swipe":
                Swipe(Number(words[1]), Number(words[2]), int.Parse(words[3]));
                break;
            case "frames":
                for (int i = 0; i < int.Parse(words[1]); i++)
                {
                    Frame();
                }
                break;
            default:
                throw new ArgumentException("unknown command: " + command);
        }
        return Show();
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Frame()
    {
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Pointer down on the swipe area, the mouse moved over the frames, then released.
    /// </summary>
    void Swipe(float dx, float dy, int frames)
    {
        Vector3 origin = new Vector3(240, 400, 0);
        // Unity's Input.mousePosition is read-only, and Unity's Input has no PressKey or
        // ReleaseMouse; here the pointer is placed by assignment.
        Input.mousePosition = origin;
        pointerDown();
        for (int i = 1; i <= frames; i++)
        {
            Input.mousePosition = new Vector3(origin.x + dx * i / frames, origin.y + dy * i / frames, 0);
            Frame();
        }
        Input.ReleaseMouse();
        Frame();
    }

    /// <summary>
    /// A click as the scene wires it; a Button that isn't interactable takes none.
    /// </summary>
    static void Click(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        // Only Button.interactable is checked, so a Toggle that is not interactable still flips
        // here, whereas Unity's Toggle ignores clicks then; the listeners are invoked directly
        // rather than through the event system.
        if (button != null && !button.interactable)
        {
            return;
        }
        Toggle toggle = target.GetComponent<Toggle>();
        if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        button?.onClick.Invoke();
        target.GetComponent<ButtonGenericMessenger>()?.OnClick();
    }

    static bool Clickable(GameObject target)
    {
        return target.GetComponent<Button>() != null || target.GetComponent<Toggle>() != null || target.GetComponent<ButtonGenericMessenger>() != null;
    }

    /// <summary>
    /// Its name, its text or its sprite's name; a clickable also takes the labels of what it holds,
    /// other clickables aside.
    /// </summary>
    static bool Labelled(GameObject target, string label, bool holder)
    {
        Text text = target.GetComponent<Text>();
        Image image = target.GetComponent<Image>();
        if (target.name == label || (text != null && text.text == label) || (image != null && image.sprite != null && image.sprite.name == label))
        {
            return true;
        }
        for (int i = 0; holder && i < target.transform.childCount; i++)
        {
            GameObject child = target.transform.GetChild(i).gameObject;
            if (child.activeSelf && !Clickable(child) && Labelled(child, label, true))
            {
                return true;
            }
        }
        return false;
    }

    IEnumerable<GameObject> Visible(GameObject from)
    {
        if (from.activeSelf)
        {
            yield return from;
            for (int i = 0; i < from.transform.childCount; i++)
            {
                foreach (GameObject shown in Visible(from.transform.GetChild(i).gameObject))
                {
                    yield return shown;
                }
            }
        }
    }

    /// <summary>
    /// The n-th visible object with that label: among the clickables, or among all objects.
    /// </summary>
    GameObject Find(string label, bool clickable, int n)
    {
        foreach (GameObject shown in Visible(canvas))
        {
            if ((!clickable || Clickable(shown)) && Labelled(shown, label, clickable) && --n == 0)
            {
                return shown;
            }
        }
        throw new InvalidOperationException("nothing visible is labelled " + label);
    }

    /// <summary>
    /// The scroll rect that takes the pointer's events at that label: the nearest one up the
    /// hierarchy.
    /// </summary>
    ScrollRect ScrollRectAt(string label)
    {
        for (Transform at = Find(label, false, 1).transform; at != null; at = at.parent)
        {
            if (at.GetComponent<ScrollRect>() != null)
            {
                return at.GetComponent<ScrollRect>();
            }
        }
        throw new InvalidOperationException("no scroll rect at " + label);
    }

    /// <summary>
    /// Every active object under the canvas, indented by depth.
    /// </summary>
    public string Show()
    {
        StringBuilder screen = new StringBuilder();
        Print(screen, canvas, 0);
        return screen.ToString();
    }

    static void Print(StringBuilder screen, GameObject shown, int depth)
    {
        if (!shown.activeSelf)
        {
            return;
        }
        screen.Append(' ', depth * 2).Append(shown.name);
        Text text = shown.GetComponent<Text>();
        if (text != null)
        {
            screen.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        }
        Image image = shown.GetComponent<Image>();
        if (image != null)
        {
            screen.Append(image.sprite != null ? " [" + image.sprite.name + "]" : "").Append(image.color.a < 1 ? " dim" : "").Append(image.enabled ? "" : " off");
        }
        Button button = shown.GetComponent<Button>();
        if (button != null && !button.interactable)
        {
            screen.Append(" disabled");
        }
        Toggle toggle = shown.GetComponent<Toggle>();
        if (toggle != null)
        {
            screen.Append(toggle.isOn ? " (on)" : " (off)");
        }
        ScrollRect scroll = shown.GetComponent<ScrollRect>();
        if (scroll != null)
        {
            screen.Append(FormattableString.Invariant($" scrolled {scroll.content.anchoredPosition.x},{scroll.content.anchoredPosition.y}"));
        }
        screen.Append('\n');
        for (int i = 0; i < shown.transform.childCount; i++)
        {
            Print(screen, shown.transform.GetChild(i).gameObject, depth + 1);
        }
    }
}
