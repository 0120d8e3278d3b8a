/*
 * Types a text into a UI Text a character at a time, on real time (Time.realtimeSinceStartup), so
 * it also types while the game is paused (the tutorial sets timeScale to 0). EnableTyping waits
 * its start delay, types one character per type delay, sets isTypeFinish, waits its end delay and
 * calls the callback. SkipTyping stops the typing, shows the whole text, sets isTypeFinish and
 * isSkipped and calls its callback at once. One typing runs at a time; a new one replaces it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TyperAnimationManager : MonoBehaviour
{
    private static TyperAnimationManager instance;

    public bool isTypeFinish;
    public bool isSkipped;

    private Coroutine typing;

    /// <summary>
    /// The typer of the current scene: the one the scene holds, or a new one.
    /// </summary>
    public static TyperAnimationManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<TyperAnimationManager>();
            }
            if (instance == null)
            {
                instance = new GameObject("TyperAnimationManager").AddComponent<TyperAnimationManager>();
            }
            return instance;
        }
    }

    public void EnableTyping(Text _text, string _message, Action _callback, float _startDelay = 1f, float _endDelay = 1f, float _typeDelay = 0.02f)
    {
        StopTyping();
        isTypeFinish = false;
        isSkipped = false;
        _text.text = string.Empty;
        typing = StartCoroutine(Type(_text, _message, _callback, _startDelay, _endDelay, _typeDelay));
    }

    public void SkipTyping(Text _text, string _message, Action _callback)
    {
        StopTyping();
        _text.text = _message;
        isTypeFinish = true;
        isSkipped = true;

        if (_callback != null)
        {
            _callback();
        }
    }

    private void StopTyping()
    {
        if (typing != null)
        {
            StopCoroutine(typing);
            typing = null;
        }
    }

    private IEnumerator Type(Text _text, string _message, Action _callback, float _startDelay, float _endDelay, float _typeDelay)
    {
        yield return CoroutineUtil.WaitForRealSeconds(_startDelay);

        float start = Time.realtimeSinceStartup;
        int shown = 0;
        while (shown < _message.Length)
        {
            shown = _typeDelay > 0 ? Mathf.Min(_message.Length, (int)((Time.realtimeSinceStartup - start) / _typeDelay) + 1) : _message.Length;
            _text.text = _message.Substring(0, shown);
            if (shown < _message.Length)
            {
                yield return null;
            }
        }

        isTypeFinish = true;
        yield return CoroutineUtil.WaitForRealSeconds(_endDelay);

        typing = null;
        if (_callback != null)
        {
            _callback();
        }
    }
}
