/*
 * Singleton enforced at construction: the first instance stores itself in the static instance
 * field and runs Initialize, and any later construction throws.
 */
using UnityEngine;
using System;
/// <summary>
/// Service manager.
/// Manage all of the perhaps common service such as log,network and engine,rendering,etc.
/// In order to avoid the situation like:a lot of component to create manager and cause unclear management.
/// </summary>
public class ServiceManager {
    public static ServiceManager instance = null;
	
    public ServiceManager() {
        if(instance != null) {
            throw new Exception("Only Allow One Instance Of ServiceManager!");
        }
        instance = this;

        Initialize();
    }

    void Initialize() {
    }
}
