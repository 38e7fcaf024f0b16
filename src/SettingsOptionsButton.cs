/*
 * Two-state button that shows one of two objects for its state and reports every change through
 * the changed callback.
 */
using System;
using UnityEngine;

public class SettingsOptionsButton : MonoBehaviour
{
    public GameObject on;
    public GameObject off;
    public Action<bool> changed;
    
    bool isEnabled;
    
    public void Initialize(bool enabled, Action<bool> changed)
    {
        // The state is set before the callback is stored, so initializing does not call the new
        // callback, though it does call any earlier one.
        IsEnabled = enabled;
        this.changed = changed;
    }

    public void Toggle()
    {
        IsEnabled = !IsEnabled;
    }
    
    public bool IsEnabled
    {
        get
        {
            return isEnabled;
        }
        set
        {
            isEnabled = value;
            on.SetActive(isEnabled);
            off.SetActive(!isEnabled);
            
            if (changed != null)
                changed(isEnabled);
        }
    }
}
