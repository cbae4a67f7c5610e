/*
 * A message box whose labels are made in Awake. Open fills and logs them, and closing hides the
 * box and fires the close handler.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIMessageBox : MonoBehaviour
{
    public Text Label_Title;
    public Text Label_Message;

    /// <summary>Fired once when the box is closed, then cleared.</summary>
    public Action OnCloseOpen;

    void Awake()
    {
        Label_Title = new GameObject("Label_Title").AddComponent<Text>();
        Label_Message = new GameObject("Label_Message").AddComponent<Text>();
    }

    public void Open(string message, string title)
    {
        Label_Message.text = message;
        Label_Title.text = title;
        Debug.Log("[MessageBox] " + title + " " + message);
    }

    public void ButtonEvent_Close()
    {
        gameObject.SetActive(false);
        // The handler is taken and cleared before it runs, so a second close fires nothing, as the
        // tests check.
        Action onClose = OnCloseOpen;
        OnCloseOpen = null;
        if (onClose != null)
        {
            onClose();
        }
    }
}
