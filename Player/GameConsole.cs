// The start's command reader: runs the stand-in's frames from typed commands and prints the UI
// texts that came into view or changed, as Unity would show them on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameConsole
{
    public const float FrameTime = 1f / 30f;

    private readonly Dictionary<Behaviour, string> _shown = new Dictionary<Behaviour, string>();

    public void Frame()
    {
        StandIn.Step(FrameTime);
    }

    public void Run(string line)
    {
        string[] parts = line.Trim().Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "mouse":
                string[] xz = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                StandIn.SetMousePosition(float.Parse(xz[0], CultureInfo.InvariantCulture), float.Parse(xz[1], CultureInfo.InvariantCulture));
                Frame();
                break;
            case "click":
                if (arg != "left" && arg != "right") { StandIn.Output("click takes left or right"); return; }
                int button = arg == "left" ? 0 : 1;
                StandIn.SetMouseButton(button, true);
                Frame();
                StandIn.SetMouseButton(button, false);
                break;
            case "key":
            case "hold":
            case "release":
                if (!Enum.TryParse(arg, true, out KeyCode key)) { StandIn.Output("unknown key: " + arg); return; }
                StandIn.SetKey(key, parts[0] != "release");
                Frame();
                if (parts[0] == "key") StandIn.SetKey(key, false);
                break;
            case "ui":
                if (!Send<IPointerClickHandler>(arg, h => h.OnPointerClick(new PointerEventData()))) return;
                Frame();
                break;
            case "enter":
                if (!Send<IPointerEnterHandler>(arg, h => h.OnPointerEnter(new PointerEventData()))) return;
                Frame();
                break;
            case "exit":
                if (!Send<IPointerExitHandler>(arg, h => h.OnPointerExit(new PointerEventData()))) return;
                Frame();
                break;
            case "wait":
                int frames = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / FrameTime);
                for (int i = 0; i < frames; i++) Frame();
                break;
            case "where":
                foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
                {
                    if (t.name.StartsWith(arg)) StandIn.Output(t.name + " " + t.position);
                }
                return;
            default:
                StandIn.Output("unknown command: " + line.Trim());
                return;
        }
        ShowScreen();
    }

    /// <summary>Prints each UI text that came into view or changed since it was last printed.</summary>
    public void ShowScreen()
    {
        var visible = new HashSet<Behaviour>();
        foreach (var ui in UnityEngine.Object.FindObjectsOfType<Behaviour>())
        {
            string text = ui is Text t ? t.text : ui is TextMeshProUGUI tmp ? tmp.text : null;
            if (text == null) continue;
            visible.Add(ui);
            bool known = _shown.TryGetValue(ui, out string old);
            if (known ? old != text : text.Length > 0) StandIn.Output(ui.name + ": " + text.Replace("\n", " / "));
            _shown[ui] = text;
        }
        foreach (var ui in new List<Behaviour>(_shown.Keys)) if (!visible.Contains(ui)) _shown.Remove(ui);
    }

    private static bool Send<T>(string name, Action<T> send)
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.name != name) continue;
            bool sent = false;
            foreach (var handler in t.GetComponentsInChildren<T>())
            {
                if (((Component)(object)handler).gameObject != t.gameObject) continue;
                send(handler);
                sent = true;
            }
            if (sent) return true;
        }
        StandIn.Output("no UI object " + name);
        return false;
    }
}
