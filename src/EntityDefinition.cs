/*
 * Definition base that stores the configuration manager before calling OnInitialize, so overrides
 * can already use ConfigurationManager there.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class EntityDefinition<T>
{
    public String ID;
    public int Order;

    private ConfigurationManager configurationManager;
    public ConfigurationManager ConfigurationManager { get { return configurationManager; } }

    public void Initialize(ConfigurationManager configurationManager)
    {
        this.configurationManager = configurationManager;
        OnInitialize();
    }

    protected virtual void OnInitialize()
    {
    }
}
