/*
 * Keeps one window per EUIName, made on its first OpenWindow and reused after that, and reached
 * through the Instance set in Awake.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public enum EUIName
{
    MessageBox,
}

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }

    private readonly Dictionary<EUIName, MonoBehaviour> m_Windows = new Dictionary<EUIName, MonoBehaviour>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>Makes the window on first use, shows it and hands it to onOpen.</summary>
    public void OpenWindow<T>(EUIName name, Action<T> onOpen) where T : MonoBehaviour, new()
    {
        MonoBehaviour window;
        if (!m_Windows.TryGetValue(name, out window))
        {
            window = new GameObject(name.ToString()).AddComponent<T>();
            m_Windows[name] = window;
        }
        // A reused window may have been hidden by its close, so it is shown again here.
        window.gameObject.SetActive(true);
        if (onOpen != null)
        {
            // The cast needs T to be the type the window was first made with under this name.
            onOpen((T)window);
        }
    }
}
