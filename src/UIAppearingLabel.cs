/*
 * Reveals a label's text one character at a time. Setting text clears the label and restarts the
 * reveal. Update appends a character whenever the accumulated time reaches textDelay, and
 * ForceDisplayText shows the whole text at once. Both endings run onCompleteCallback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(UILabel))]
public class UIAppearingLabel : MonoBehaviour
{
    [HideInInspector]
    public UILabel cachedLabel;

    public float textDelay;

    /// <summary>
    /// With the default -1, every line closes its own chunk in GetSplitText, since any integer
    /// modulo -1 is 0.
    /// </summary>
    public int lineNumbersBeforeStopping = -1;

    public Action onCompleteCallback;

    float _textTimer;
    int _textIndex;
    string _text;

    public string text
    {
        get
        {
            return _text;
        }
        set
        {
            // Needs Awake to have run first, because cachedLabel is set there.
            cachedLabel.text = string.Empty;
            _text = value;
            _textIndex = 0;
            _textTimer = 0;
            isAnimatingText = !string.IsNullOrEmpty(value);
        }
    }

    void Awake()
    {
        cachedLabel = GetComponent<UILabel>();
    }

    public bool isAnimatingText
    {
        get;
        private set;
    }

    public void ForceDisplayText()
    {
        cachedLabel.text = text;
        isAnimatingText = false;

        if (onCompleteCallback != null)
        {
            onCompleteCallback();
        }
    }

    public void CleanText()
    {
        cachedLabel.text = string.Empty;
    }

    public List<string> GetSplitText(string text)
    {
        List<string> result = new List<string>();

        // As a side effect this overwrites the displayed label text, but it leaves _text and the
        // reveal state unchanged.
        cachedLabel.text = text;

        string[] lines = cachedLabel.processedText.Split('\n');

        string splitText = string.Empty;

        for (int i = 0; i < lines.Length; ++i)
        {
            // Empty lines are skipped but still counted by i, so chunk boundaries follow the raw
            // line indices.
            if (string.IsNullOrEmpty(lines[i]))
            {
                continue;
            }
            
            splitText += lines[i] + " ";

            // A chunk closes after every lineNumbersBeforeStopping lines, e.g. at line indices 2, 5,
            // 8 for 3.
            if ((i + 1) % lineNumbersBeforeStopping == 0)
            {
                result.Add(splitText);
                splitText = string.Empty;
            }
        }

        if (!string.IsNullOrEmpty(splitText))
        {
            result.Add(splitText);
        }

        return result;
    }

	void Update ()
    {
        if (isAnimatingText)
        {
            if (_textTimer >= textDelay)
            {
                // The timer restarts at 0 and then gains deltaTime below, so with textDelay 0 one
                // character appears per frame.
                _textTimer = 0;

                // A bracketed run appears in a single tick: for "[b]Hi", the loop adds "[b", the
                // next line adds "]", and later ticks add H and then i. Without a closing bracket,
                // everything up to the last character appears at once, and the line after the loop
                // then adds that last character.
                if (text[_textIndex] == '[')
                {
                    bool end = false;

                    while (!end && _textIndex < text.Length - 1)
                    {
                        cachedLabel.text += text[_textIndex++];

                        if (text[_textIndex] == ']')
                        {
                            end = true;
                        }
                    }
                }

                cachedLabel.text += text[_textIndex++];

                if (_textIndex >= text.Length)
                {
                    isAnimatingText = false;

                    if (onCompleteCallback != null)
                    {
                        onCompleteCallback();
                    }
                }
            }

            _textTimer += Time.deltaTime;
        }
    }
}
