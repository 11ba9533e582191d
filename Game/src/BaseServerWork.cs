/*
 * Creates one shared instance of each derived type T lazily, on the first read of Instance, then
 * runs its Initialize step and then its RegisterService step once.
 */
using UnityEngine;
using System;

public abstract class BaseServerWork<T> where T : BaseServerWork<T>
{
    private static T _instance;

    protected abstract void Initialize();

    protected abstract void RegisterService();

    protected BaseServerWork()
    {
    }
    
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Activator.CreateInstance<T>();
				_instance.Initialize();
                _instance.RegisterService();
            }

            return _instance;
        }
    }
}
