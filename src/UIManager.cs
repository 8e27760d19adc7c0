using System;
using System.Collections.Generic;
using QFramework;
using UnityEngine;

namespace BlackHole.Managers
{
    //界面管理
    public class UIManager : MonoSingleton<UIManager>
    {
        private readonly Dictionary<Type, MonoBehaviour> m_windows = new Dictionary<Type, MonoBehaviour>();

        public void OpenUIWindow<T>() where T : MonoBehaviour
        {
            if (!m_windows.TryGetValue(typeof(T), out MonoBehaviour window))
            {
                window = new GameObject(typeof(T).Name).AddComponent<T>();
                window.transform.SetParent(transform);
                m_windows[typeof(T)] = window;
            }
            window.gameObject.SetActive(true);
        }

        public void CloseUIWindow<T>() where T : MonoBehaviour
        {
            if (m_windows.TryGetValue(typeof(T), out MonoBehaviour window))
                window.gameObject.SetActive(false);
        }
    }
}
