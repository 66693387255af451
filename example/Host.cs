// The host's part: the frame loop at 30 frames a second, and the mouse, keyboard and screen, driven by typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    public const float FrameTime = 1f / 30f;
    static Host current;

    /// <summary>Everything the game printed: Debug lines, the sounds played and the URLs opened.</summary>
    public readonly List<string> Log = new List<string>();
    readonly Action<string> print;

    static Host()
    {
        AudioSource.Played += (source, clip, volume) => current?.Say((source.loop ? "BGM " : "SE ") + clip.name);
    }

    /// <summary>Builds a fresh scene; the game starts by itself on the first frame.</summary>
    public Host(Action<string> print = null)
    {
        this.print = print ?? (_ => { });
        current = this;
        Engine.Reset();
        Debug.output = Say;
        Scene.Build();
    }

    void Say(string line)
    {
        Log.Add(line);
        print(line);
    }

    public void Frame() => Engine.Frame(FrameTime);

    public void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
        {
            Frame();
        }
    }

    /// <summary>"NAME#N": the N-th active object of that name; "NAME": the topmost (last) active one. Else an inactive one.</summary>
    public static GameObject Find(string name)
    {
        var parts = name.Split('#');
        var found = Engine.SceneObjects().Where(g => g.name == parts[0]).OrderBy(g => !g.activeInHierarchy).ToList();
        int active = found.Count(g => g.activeInHierarchy);
        return parts.Length > 1 ? found.ElementAtOrDefault(int.Parse(parts[1]) - 1) : found.ElementAtOrDefault(Math.Max(active - 1, 0));
    }

    Vector3 ScreenPoint(GameObject go) => Camera.main.WorldToScreenPoint(go.transform.position);

    public void Run(string line)
    {
        var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return;
        }
        var go = words.Length > 1 ? Find(words[0] == "drag" ? "Slot" + words[1] : words[1]) : null;
        switch (words[0])
        {
            case "wait":
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                return;
            case "key":
                Input.SetKey(Enum.Parse<KeyCode>(words[1]), true);
                Frame();
                Input.SetKey(Enum.Parse<KeyCode>(words[1]), false);
                return;
            case "hold":
                Input.SetKey(Enum.Parse<KeyCode>(words[1]), true);
                Wait(float.Parse(words[2], CultureInfo.InvariantCulture));
                Input.SetKey(Enum.Parse<KeyCode>(words[1]), false);
                Frame();
                return;
        }
        if (go == null || !go.activeInHierarchy)
        {
            Say($"{(words.Length > 1 ? words[1] : "?")} is not on the screen");
            return;
        }
        switch (words[0])
        {
            case "click":
                var button = go.GetComponent<Button>();
                if (button == null || !button.enabled || !button.interactable)
                {
                    Say(words[1] + " can't be pressed");
                    return;
                }
                button.onClick.Invoke();
                Frame();
                return;
            case "set":
                float value = float.Parse(words[2], CultureInfo.InvariantCulture);
                if (go.TryGetComponent(out Slider slider))
                {
                    slider.value = value;
                }
                else
                {
                    go.GetComponent<TMP_Dropdown>().value = (int)value;
                }
                Frame();
                return;
            case "tap":
                Input.mousePosition = ScreenPoint(go);
                Input.PressMouse();
                Frame();
                Input.ReleaseMouse();
                Frame();
                return;
            case "drag":
                var target = Find(words[2]);
                Vector3 from = go.transform.position, to = ScreenPoint(target);
                Input.mousePosition = from;
                Input.PressMouse();
                go.GetComponent<Button>().onClick.Invoke();
                Frame();
                for (int i = 1; i <= 6; i++)
                {
                    Input.mousePosition = from + (to - from) * (i / 6f);
                    Frame();
                }
                Input.ReleaseMouse();
                Frame();
                return;
            default:
                Say("unknown command: " + line);
                return;
        }
    }

    /// <summary>What the screen would show: state, BGM, the active panels with their texts and buttons, the stage, the inventory.</summary>
    public void Show()
    {
        var gm = SingletonMonoBehaviour<GM>.Instance;
        var bgm = SingletonMonoBehaviour<SoundManager>.Instance.gameObject.GetComponents<AudioSource>().FirstOrDefault(a => a.loop && a.isPlaying);
        var lines = new List<string> { $"state {gm.NowState}, {(gm.langJP ? "日本語" : "English")}, BGM {(bgm == null ? "none" : bgm.clip.name + $" ({bgm.volume:0.##})")}, SE volume {gm.seVolume:0.##}" };
        foreach (Transform panel in Find("Canvas").transform)
        {
            if (!panel.gameObject.activeSelf)
            {
                continue;
            }
            var items = new List<string>();
            void Walk(Transform t)
            {
                if (!t.gameObject.activeSelf)
                {
                    return;
                }
                if (t.TryGetComponent(out TMP_Text text) && text.text != "")
                {
                    items.Add($"{t.name}: \"{text.text.Replace("\n", " / ")}\"");
                }
                if (t.TryGetComponent(out Button b))
                {
                    bool black = t.TryGetComponent(out Image image) && image.color.r == 0;
                    items.Add($"[{t.name}{(b.interactable && b.enabled ? "" : " locked")}{(black ? " black" : "")}]");
                }
                if (t.gameObject.GetComponents<Component>().Length == 1 && t.childCount == 0)
                {
                    items.Add($"<{t.name}>");
                }
                if (t.TryGetComponent(out Slider s))
                {
                    items.Add($"{t.name} {s.value:0.##}");
                }
                if (t.TryGetComponent(out TMP_Dropdown d))
                {
                    items.Add($"{t.name} {(d.value == 0 ? "日本語" : "English")}");
                }
                foreach (Transform child in t)
                {
                    Walk(child);
                }
            }
            Walk(panel);
            lines.Add(panel.name + ": " + string.Join(" ", items));
        }
        var stage = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.TryGetComponent(out BoxCollider c) && c.enabled).Select(g => g.name);
        lines.Add("stage: " + string.Join(", ", stage));
        var slots = UnityEngine.Object.FindAnyObjectByType<PlayerInventory>().inventorySlots;
        lines.Add("inventory: " + string.Join(", ", slots.Select(i => i == null ? "-" : i.itemName)));
        lines.ForEach(print);
    }
}
