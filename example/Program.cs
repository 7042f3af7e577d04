/*
 * Drives the game from a text console. Boot resets the engine, registers the scenes and prefabs,
 * loads the splash scene and calls Engine.Frames(3). Main then reads one command per line from
 * standard input until end of input or "quit". Run parses each command and acts through Click,
 * Send or Tap or through the engine clock, then advances a frame where the game must react. After
 * boot and after every command, Describe prints a snapshot of every active panel and of the
 * running level.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part (scenes, frame loop, input), then reads commands from standard
/// input, one a line, and after each prints what the shown panels hold.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // Boot comes before the first Describe, so the first snapshot shows the state after the
        // splash scene's frames.
        Boot();
        Console.WriteLine(Describe());
        string line;
        // ReadLine returns null at end of input, which ends the session the same way "quit" does.
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines are skipped with no echo and no snapshot.
            if (line.Length == 0)
            {
                continue;
            }
            // "quit" must be the whole trimmed line, and it exits without a final snapshot.
            if (line == "quit")
            {
                break;
            }
            // The command is echoed so each snapshot in the transcript follows the input that
            // caused it.
            Console.WriteLine("> " + line);
            // A bad number, a missing argument or an unknown name is caught here so one bad line
            // does not end the session, and the snapshot still prints afterwards.
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Console.WriteLine(Describe());
        }
    }

    /// <summary>Registers the scenes and prefabs, loads the splash scene and runs until the menu shows.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("splash");
        Engine.Frames(3);
    }

    /// <summary>
    /// click NAME [N] | wait SECONDS | key NAME | send OBJECT MESSAGE [OTHER] | tap OBJECT
    /// </summary>
    public static void Run(string command)
    {
        // RemoveEmptyEntries collapses runs of spaces, and the line is trimmed and non-empty, so
        // p[0] always exists; a missing argument throws an index error that Main reports.
        string[] p = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (p[0])
        {
            case "click":
                // "click okBtn 2" clicks the second active button named okBtn, and n defaults to
                // 1; the frame afterwards lets the game react to the click.
                Click(p[1], p.Length > 2 ? int.Parse(p[2]) : 1);
                Engine.Frame();
                break;
            case "wait":
                // InvariantCulture makes "0.5" parse the same way in every locale.
                Engine.Seconds(float.Parse(p[1], CultureInfo.InvariantCulture));
                break;
            case "key":
                // The parse ignores case, so "key escape" matches KeyCode.Escape.
                Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true));
                break;
            case "send":
                // The optional fourth word names the other body of a contact.
                Send(p[1], p[2], p.Length > 3 ? p[3] : null);
                Engine.Frame();
                break;
            case "tap":
                Tap(Find(p[1]));
                Engine.Frame();
                break;
            default:
                // Main's catch prints this message.
                throw new ArgumentException("unknown command: " + p[0]);
        }
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so hidden panels cannot be targeted; a missing
    /// object becomes a readable error instead of a null.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
        {
            throw new ArgumentException("no active object named " + name);
        }
        return go;
    }

    // The Nth (from 1) active button of that name.
    public static void Click(string name, int n)
    {
        // Matches are counted in the order of Engine.AllObjects, and that order tells apart
        // buttons with the same name. With n=2 the first match sets n to 1 and the second sets it
        // to 0 and is clicked.
        foreach (GameObject go in Engine.AllObjects)
        {
            Button button = go.GetComponent<Button>();
            // Because of short-circuiting, n counts down only for active buttons with the right
            // name.
            if (button != null && go.activeInHierarchy && go.name == name && --n == 0)
            {
                // The click handler is called directly, so no raycast or overlapping UI is
                // involved.
                button.OnPointerClick(new PointerEventData());
                return;
            }
        }
        // This is also reached when there are fewer than n matches.
        throw new ArgumentException("no such active button: " + name);
    }

    // A contact as the physics engine reports it: the other body's collider, or a collision
    // with the bodies' relative velocity.
    public static void Send(string objectName, string message, string otherName)
    {
        GameObject target = Find(objectName);
        // With no other object, the message goes out with no argument.
        if (otherName == null)
        {
            target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            return;
        }
        Collider2D other = Find(otherName).GetComponent<Collider2D>();
        // Messages whose name contains "Collision" get a Collision2D, and any other message (a
        // trigger message, for example) gets the bare collider.
        if (message.Contains("Collision"))
        {
            // The relative velocity is other minus target. A target moving at (0, 2) hit by a
            // resting body gives (0, -2).
            target.SendMessage(message, new Collision2D(other, Velocity(other.gameObject) - Velocity(target)), SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            target.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }

    static Vector2 Velocity(GameObject go)
    {
        Rigidbody2D body = go.GetComponent<Rigidbody2D>();
        // An object without a Rigidbody2D counts as still.
        return body == null ? Vector2.zero : body.velocity;
    }

    // Pointer down on the object, as the event system and OnMouseDown report a touch.
    public static void Tap(GameObject go)
    {
        PointerEventData data = new PointerEventData();
        // Without a main camera the pointer position keeps its default value.
        if (Camera.main != null)
        {
            // The object's world position is converted to screen space, so handlers that read the
            // position see where the object is drawn.
            data.position = Camera.main.WorldToScreenPoint(go.transform.position);
        }
        // Only handlers on the object itself are called, not those on its children, and all of
        // them get the same data.
        foreach (IPointerDownHandler handler in go.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(data);
        }
        // OnMouseDown is sent too, for scripts that react to touches that way.
        go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The texts of the shown panels, which locks are on and how many stars show.</summary>
    public static string Describe()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in Engine.AllObjects)
        {
            BasePanelUI panel = go.GetComponent<BasePanelUI>();
            // activeInHierarchy also skips a panel whose parent is hidden.
            if (panel == null || !go.activeInHierarchy)
            {
                continue;
            }
            List<string> lines = new List<string>();
            StringBuilder line = new StringBuilder("[" + go.name + "] ");
            // GetFields() with no flags returns public fields. Only the ones that hold an Image
            // are printed, as "field=on" or "field=off".
            foreach (FieldInfo f in panel.GetType().GetFields())
            {
                Image image = f.GetValue(panel) as Image;
                if (image != null)
                {
                    line.Append(f.Name + "=" + (image.enabled ? "on" : "off") + "  ");
                }
            }
            // Walk appends plain content to the header and adds list items as rows of their own.
            // The header is inserted in front afterwards because it is only complete once the walk
            // is done.
            Walk(go.transform, line, lines);
            lines.Insert(0, line.ToString().TrimEnd());
            sb.AppendLine(string.Join(Environment.NewLine, lines));
        }
        // The level line is printed only while a level object is active.
        GameCtrl ctrl = UnityEngine.Object.FindObjectOfType<GameCtrl>();
        if (ctrl != null && ctrl.curLevel != null && ctrl.curLevel.gameObject.activeInHierarchy)
        {
            // Instantiate adds "(Clone)" to the copy's name, so the hero is looked up by that
            // name.
            GameObject hero = GameObject.Find("newHero(Clone)");
            // chapterId and levelId are zero-based, so chapterId 0 and levelId 4 print as "[level
            // 1-5]".
            sb.AppendLine(string.Format("[level {0}-{1}] hero: {2}", ctrl.chapterId + 1, ctrl.levelId + 1, hero == null ? "none" : hero.name));
        }
        // The result is empty when no panel is shown and no level is running.
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Walks the active children depth-first. Each child writes either to the caller's line or, if
    /// it is a list item, to a row of its own.
    /// </summary>
    static void Walk(Transform parent, StringBuilder line, List<string> lines)
    {
        foreach (Transform child in parent)
        {
            GameObject go = child.gameObject;
            if (!go.activeInHierarchy)
            {
                continue;
            }
            // Chapter, level, skin and recommended-game items each start their own "  - " row. Any
            // non-item descendants of an item then join that item's row.
            bool item = go.GetComponent<ChapterItem>() != null || go.GetComponent<LevelItem>() != null || go.GetComponent<SkinItem>() != null || go.GetComponent<SelviLinGameItem>() != null;
            StringBuilder target = item ? new StringBuilder("  - ") : line;
            Text text = go.GetComponent<Text>();
            // Empty texts are left out.
            if (text != null && text.text != "")
            {
                // The "(red)" mark appears only when the color is exactly Color.red.
                target.Append(go.name + "=" + text.text + (text.color == Color.red ? "(red)" : "") + "  ");
            }
            // An active object named lockObj appears as "locked".
            if (go.name == "lockObj")
            {
                target.Append("locked  ");
            }
            // A child whose first child is named "star" is treated as a star row and is not
            // descended into.
            if (child.childCount > 0 && child.GetChild(0).name == "star")
            {
                int on = 0;
                foreach (Transform star in child)
                {
                    // A star counts as lit when it is active and its x scale is positive. Three
                    // stars with two lit give "stars=2/3", because childCount includes unlit
                    // stars.
                    on += star.gameObject.activeInHierarchy && star.localScale.x > 0 ? 1 : 0;
                }
                target.Append(go.name + "=" + on + "/" + child.childCount + "  ");
            }
            else
            {
                // Any other child passes its content into the same target.
                Walk(child, target, lines);
            }
            if (item)
            {
                // An item's row is added after its subtree has been walked, so items nested inside
                // it are listed before it.
                lines.Add(target.ToString().TrimEnd());
            }
        }
    }
}
