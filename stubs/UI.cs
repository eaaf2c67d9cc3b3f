// Stand-in for the Unity engine and its UI, TextMeshPro, scene and localization packages; not
// part of the game.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Localization;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1;
    }

    public class RawImage : Component
    {
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
        public bool interactable = true;
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        UnityAction _listeners;
        public void AddListener(UnityAction call) => _listeners += call;
        /// <summary>
        /// Only listeners added through AddListener run here; Unity's UnityEvent also runs the
        /// persistent calls set up in the Inspector.
        /// </summary>
        public void Invoke() => _listeners?.Invoke();
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.Load(sceneName);
    }
}

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code;
        public LocaleIdentifier(string code) { Code = code; }
        public static bool operator ==(LocaleIdentifier a, LocaleIdentifier b) => a.Code == b.Code;
        public static bool operator !=(LocaleIdentifier a, LocaleIdentifier b) => a.Code != b.Code;
    }

    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier;
        public static Locale CreateLocale(string code) => new Locale { Identifier = new LocaleIdentifier(code), name = code };
    }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales = new List<Locale>();
    }

    public static class LocalizationSettings
    {
        public static LocalesProvider AvailableLocales = new LocalesProvider();
        public static Locale SelectedLocale;
    }
}

namespace UnityEngine.Localization.Tables
{
    // The scripts import this namespace and use nothing from it.
    internal static class Tables
    {
    }
}
