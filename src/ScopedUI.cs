/*
 * Shows a UI object for the length of a using block. The constructor activates it and calls
 * Initialize on its BaseDynamicUI, if one is attached. Dispose calls Deinitialize and then
 * destroys the whole game object. A null transform makes both steps do nothing.
 */
using UnityEngine;
using System;

public class ScopedUI : IDisposable
{
    protected Transform mUI;
    protected BaseDynamicUI dynamicUI;

    public ScopedUI(Transform ui) : this(ui, null)
    {        
    }

    public ScopedUI(Transform ui, Action<BaseDynamicUI> customInit)
    {
        if (ui != null)
        {
            mUI = ui;
            mUI.gameObject.SetActive(true);            
            dynamicUI = mUI.gameObject.GetComponent<BaseDynamicUI>();

            if (dynamicUI != null)
            {
                dynamicUI.Initialize(customInit);
            }
        }
    }

    public T GetDynamicUI<T>() where T : class
    {
        return dynamicUI as T;
    }

    public void Dispose()
    {
        if (mUI != null)
        {
            if (dynamicUI != null)
            {
                dynamicUI.Deinitialize();
            }

            UnityEngine.Object.Destroy(mUI.gameObject);
        }
    }
}
