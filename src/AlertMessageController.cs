/*
 * Shows one message box at a time: the message with one button (ALERT), two buttons (CONFIRM) or
 * none and a busy sign (DIALOG). A button runs its callback, which closes the box itself when it
 * should; a new box replaces the one on screen. The box is built as a "MessageBox" object with a
 * "Message" text, "PositiveButton" and "NegativeButton" (each with a "Text" label), a "Loading"
 * sign and a "Blocker" that keeps clicks from what lies behind.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class AlertMessageController
{
    public enum MESSAGE_TYPE
    {
        ALERT,
        CONFIRM,
        DIALOG
    }

    private static AlertMessageController instance;

    private GameObject messageBox;

    public static AlertMessageController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AlertMessageController();
            }
            return instance;
        }
    }

    public void InstantiateMessageBox(MESSAGE_TYPE _type, string _message, string _positiveText, string _negativeText, Action _positiveAction, Action _negativeAction, bool _showBlocker = false)
    {
        DestroyMessageBox(true);

        messageBox = new GameObject("MessageBox");
        AddChild("Blocker").AddComponent<Image>();
        AddChild("Message").AddComponent<Text>().text = _message;
        AddButton("PositiveButton", _positiveText, _positiveAction);
        AddButton("NegativeButton", _negativeText, _negativeAction);
        AddChild("Loading");

        ModifyMessageBox(_type != MESSAGE_TYPE.DIALOG, _type == MESSAGE_TYPE.CONFIRM, _type == MESSAGE_TYPE.DIALOG);
        messageBox.transform.Find("Blocker").gameObject.SetActive(_showBlocker);
    }

    private GameObject AddChild(string _name)
    {
        GameObject child = new GameObject(_name);
        child.transform.SetParent(messageBox.transform, false);
        return child;
    }

    private void AddButton(string _name, string _label, Action _action)
    {
        GameObject button = AddChild(_name);
        GameObject label = new GameObject("Text");
        label.transform.SetParent(button.transform, false);
        label.AddComponent<Text>().text = _label;

        button.AddComponent<Button>().onClick.AddListener(delegate()
        {
            if (_action != null)
            {
                _action();
            }
        });
    }

    /// <summary>
    /// Shows or hides the positive button, the negative button and the busy sign.
    /// </summary>
    public void ModifyMessageBox(bool _showPositive, bool _showNegative, bool _showLoading)
    {
        if (messageBox == null)
        {
            return;
        }

        messageBox.transform.Find("PositiveButton").gameObject.SetActive(_showPositive);
        messageBox.transform.Find("NegativeButton").gameObject.SetActive(_showNegative);
        messageBox.transform.Find("Loading").gameObject.SetActive(_showLoading);
    }

    /// <summary>
    /// Closes the box at the end of the frame.
    /// </summary>
    public void DestroyMessageBox()
    {
        DestroyMessageBox(false);
    }

    /// <summary>
    /// Closes the box; at once when _immediate, so that a box opened next stands alone.
    /// </summary>
    public void DestroyMessageBox(bool _immediate)
    {
        if (messageBox == null)
        {
            return;
        }

        if (_immediate)
        {
            UnityEngine.Object.DestroyImmediate(messageBox);
        }
        else
        {
            UnityEngine.Object.Destroy(messageBox);
        }

        messageBox = null;
    }
}
