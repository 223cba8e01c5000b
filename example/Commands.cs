// The example's typed commands, which play the user's mouse and keyboard on the scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// Runs one command line, then a few frames. A word in double quotes may hold spaces.
    /// </summary>
    public static void Run(string line)
    {
        // The first alternative captures a quoted run without its quotes, and the second takes any
        // run of non-space characters. For example, `type Window/Header/Title "My notes"` gives
        // three words: type, Window/Header/Title and My notes.
        var words = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(match => match.Groups[1].Success ? match.Groups[1].Value : match.Value).ToList();
        // A blank line prints nothing and runs no frames.
        if (words.Count == 0)
        {
            return;
        }
        Console.WriteLine("> " + line);
        // Each command is followed by the same three Engine.Frame calls, so the handlers it set
        // off get frames in which to react.
        Engine.Do(() => Execute(words));
        for (var i = 0; i < 3; i++)
        {
            Engine.Frame();
        }
    }

    private static void Execute(List<string> words)
    {
        // Every command except mouse and wait reads its second word as a slash path for
        // Scene.Find, which throws when nothing matches. A one-word command gets a null target.
        // Mouse and wait read numbers in that place instead.
        var target = words.Count > 1 && words[0] is not "mouse" and not "wait" ? Scene.Find(words[1]) : null;
        switch (words[0])
        {
            case "click":
                // The over-UI flag is true exactly when a target was named. Both input flags are
                // set before any check, so code polling them this frame sees a click even on an
                // inactive target.
                EventSystem.current.pointerOverUi = target != null;
                Mouse.current.leftButton.wasPressedThisFrame = true;
                if (target != null && IsActive(target))
                {
                    // The order mirrors a real press: pointer-down and then pointer-up on every
                    // handler, followed by the Button's click and the Toggle's flip, each only
                    // when it is interactable.
                    Pointer<IPointerDownHandler>(target, (handler, data) => handler.OnPointerDown(data));
                    Pointer<IPointerUpHandler>(target, (handler, data) => handler.OnPointerUp(data));
                    var button = target.GetComponent<Button>();
                    if (button != null && button.interactable)
                    {
                        button.onClick.Invoke();
                    }
                    var toggle = target.GetComponent<Toggle>();
                    if (toggle != null && toggle.interactable)
                    {
                        toggle.isOn = !toggle.isOn;
                    }
                }
                break;
            case "enter":
                Pointer<IPointerEnterHandler>(target, (handler, data) => handler.OnPointerEnter(data));
                break;
            case "exit":
                Pointer<IPointerExitHandler>(target, (handler, data) => handler.OnPointerExit(data));
                break;
            case "down":
                Pointer<IPointerDownHandler>(target, (handler, data) => handler.OnPointerDown(data));
                break;
            case "up":
                Pointer<IPointerUpHandler>(target, (handler, data) => handler.OnPointerUp(data));
                break;
            case "slide":
                if (IsActive(target))
                {
                    // The value is parsed with the invariant culture, so "0.5" works and "0,5"
                    // does not. The pointer-up comes after the new value, so handlers that act on
                    // release see it.
                    target.GetComponent<Slider>().value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    Pointer<IPointerUpHandler>(target, (handler, data) => handler.OnPointerUp(data));
                }
                break;
            case "type":
                var field = target.GetComponent<TMP_InputField>();
                // Interactable is checked first, so a non-interactable field prints only "takes no
                // typing" and not the inactive message.
                if (!field.interactable || !IsActive(target))
                {
                    Console.WriteLine($"{target.name} takes no typing");
                    break;
                }
                // The words from the third on are joined with single spaces, so `type X a  b`
                // enters "a b", while spaces inside quotes are kept. onEndEdit then receives the
                // text, as when editing ends in the field.
                field.text = string.Join(" ", words.Skip(2));
                field.onEndEdit.Invoke(field.text);
                break;
            case "mouse":
                // The mouse position is set in screen coordinates with z fixed at 0; no target is
                // used.
                Input.mousePosition = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0);
                break;
            case "send":
                // The words after the method name are passed on as strings, and Send converts each
                // one to its parameter's type.
                Send(target, words[2], words.Skip(3).ToArray());
                break;
            case "wait":
                // wait takes a number of seconds, parsed with the invariant culture.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                Show(target, "");
                break;
            default:
                Console.WriteLine($"unknown command {words[0]}");
                break;
        }
    }

    /// <summary>
    /// activeInHierarchy is used, so an object under an inactive parent counts as inactive. The
    /// reason is printed before the flag is returned.
    /// </summary>
    private static bool IsActive(GameObject target)
    {
        if (!target.activeInHierarchy)
        {
            Console.WriteLine($"{target.name} is not active");
        }
        return target.activeInHierarchy;
    }

    /// <summary>
    /// Every component that implements T gets its own fresh left-button PointerEventData. A target
    /// with no such component receives nothing.
    /// </summary>
    private static void Pointer<T>(GameObject target, Action<T, PointerEventData> call)
    {
        foreach (var handler in target.GetComponents<T>())
        {
            call(handler, new PointerEventData { button = PointerEventData.InputButton.Left });
        }
    }

    /// <summary>
    /// Calls a public method of one of the object's components, as an inspector event would.
    /// </summary>
    private static void Send(GameObject target, string method, string[] arguments)
    {
        // Components are searched in GetComponents order, and inherited public methods count too.
        // Only the name and the number of parameters are compared, so among overloads with the
        // same count the first one found is called.
        var (component, info) = target.GetComponents<Component>()
            .SelectMany(candidate => candidate.GetType().GetMethods().Select(info => (candidate, info)))
            .FirstOrDefault(pair => pair.info.Name == method && pair.info.GetParameters().Length == arguments.Length);
        if (info == null)
        {
            Console.WriteLine($"{target.name} has no method {method} of {arguments.Length} arguments");
            return;
        }
        var parameters = info.GetParameters();
        info.Invoke(component, arguments.Select((argument, i) => Argument(argument, parameters[i].ParameterType)).ToArray());
    }

    private static object Argument(string word, Type type)
    {
        // Colours accept what ColorUtility accepts, such as "#FF0000" or "red". Anything else
        // throws.
        if (type == typeof(Color))
        {
            return ColorUtility.TryParseHtmlString(word, out var color) ? color : throw new ArgumentException($"no colour {word}");
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // For a component parameter, the word is a scene path, and the first component of the
            // parameter's type on that object is used. First throws when there is none.
            return Scene.Find(word).GetComponents<Component>().First(type.IsInstanceOfType);
        }
        // Everything else goes through Convert.ChangeType with the invariant culture, so "2.5"
        // becomes a float of 2.5 and "true" becomes a bool.
        return Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Prints the object and its children: active state, position, scale and the components' public
    /// fields.
    /// </summary>
    private static void Show(GameObject target, string indent)
    {
        // activeSelf is the object's own flag, so a child of an inactive parent can still print
        // "active True".
        Console.WriteLine($"{indent}{target.name}: active {target.activeSelf}, position {target.transform.position}, scale {target.transform.localScale}");
        foreach (var component in target.GetComponents<Component>().Where(component => component is not Transform))
        {
            var type = component.GetType();
            // Only public instance fields are listed; properties and static fields are left out.
            var fields = type.GetFields().Where(info => !info.IsStatic).Select(info => $"{info.Name} {Format(info.GetValue(component))}");
            Console.WriteLine($"{indent}  {type.Name}: {string.Join(", ", fields)}");
        }
        foreach (Transform child in target.transform)
        {
            // Each level of children is indented four more spaces, and component lines are
            // indented two spaces past their object.
            Show(child.gameObject, indent + "    ");
        }
    }

    private static string Format(object value)
    {
        // The order of cases matters. Unity objects are matched before IEnumerable, and a
        // destroyed one compares equal to null and prints "null". Strings are matched before
        // IEnumerable so they print quoted rather than as characters. Non-enum types from
        // WindowEntity's assembly become JSON with the backend's options, and everything else uses
        // the invariant culture.
        return value switch
        {
            null => "null",
            UnityEngine.Object unityObject => unityObject != null ? unityObject.name : "null",
            string text => $"\"{text}\"",
            IEnumerable items => $"[{string.Join(", ", items.Cast<object>().Select(Format))}]",
            _ when value.GetType().Assembly == typeof(WindowEntity).Assembly && !value.GetType().IsEnum => JsonSerializer.Serialize(value, QueueHttpController.jsonOptions),
            _ => Convert.ToString(value, CultureInfo.InvariantCulture)
        };
    }
}
