/*
 * Keeps one localization object alive across scenes and switches the Unity Localization selected
 * locale by language code. Instance finds an existing object in the scene when needed. Awake keeps
 * the first instance, destroys later copies and loads Korean at startup. LoadLocale compares the
 * given code with each available locale and selects the match, so an unknown code leaves the
 * current locale unchanged.
 */
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Tables;
using UnityEngine.Localization.Settings;
using System;

public class LocalizationManager : MonoBehaviour
{
    #region 싱글톤 설정
    public static LocalizationManager _instance;
    public static LocalizationManager Instance
    {
        get
        {
            // The scene is searched only while the field is empty; if nothing is found, it logs
            // and returns null.
            if (_instance == null)
            {
                _instance = (LocalizationManager)FindObjectOfType(typeof(LocalizationManager));

                if (_instance == null)
                {
                    Debug.Log("There's no active LocalizationManager Class Object");
                }
            }

            return _instance;
        }
    }
    #endregion

    private void Awake()
    {
        if (_instance != null && _instance != this)
        {
            // A second copy removes its whole GameObject at once, so only the first instance
            // survives scene loads.
            DestroyImmediate(this.gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(this.gameObject);

        AwakeAfter();
    }

    private void AwakeAfter()
    {
        LoadLocale("ko");
    }

    /// <summary>
    /// 언어 변환
    /// <para> ex ) LoadLocale("en") </para>
    /// </summary>
    /// <param name="languageIdentifier"></param>
    public void LoadLocale(string languageIdentifier)
    {
        LocaleIdentifier TheLocaleIdentifier = new LocaleIdentifier(languageIdentifier);

        // The loop does not stop at a match, so if several locales share an identifier, the last
        // one is selected.
        for (int i = 0; i < LocalizationSettings.AvailableLocales.Locales.Count; i++)
        {
            var loadingLocale = LocalizationSettings.AvailableLocales.Locales[i];
            if (loadingLocale.Identifier == TheLocaleIdentifier)
            {
                LocalizationSettings.SelectedLocale = loadingLocale;
            }
        }
    }
 
}
