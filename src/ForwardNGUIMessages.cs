/*
 * Relays NGUI input events to this object's ancestors, so a child can drive a handler higher up.
 * Sending starts at the parent, so this object does not get its own message back.
 * sendAlternateMessage adds "_up" to each message name. An object with no parent forwards nothing.
 */
using UnityEngine;

public class ForwardNGUIMessages : MonoBehaviour
{
    public bool sendAlternateMessage;

    void OnClick()
    {
        if (transform.parent != null)
        {
            transform.parent.SendMessageUpwards(sendAlternateMessage ? "OnClick_up" : "OnClick", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (transform.parent != null)
        {
            transform.parent.SendMessageUpwards(sendAlternateMessage ? "OnDrag_up" : "OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnPress(bool isPressed)
    {
        if (transform.parent != null)
        {
            transform.parent.SendMessageUpwards(sendAlternateMessage ? "OnPress_up" : "OnPress", isPressed, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnScroll(float delta)
    {
        if (transform.parent != null)
        {
            transform.parent.SendMessageUpwards(sendAlternateMessage ? "OnScroll_up" : "OnScroll", delta, SendMessageOptions.DontRequireReceiver);
        }
    }
}
