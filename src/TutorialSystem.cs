using System;
using System.Collections.Generic;
using UnityEngine;

namespace BravoVel
{
    public class TutorialSystem : MonoBehaviour
    {
        public static TutorialSystem Instance { get; private set; }

        protected static readonly List<ITutorial> mpListeners = new List<ITutorial>();
        protected static Tutorial.Module mpActiveModule;
        protected static string mLastCompletedModule;

        protected virtual void Awake()
        {
            Instance = this;
        }

        public static bool IsModuleActive(string moduleName)
        {
            return mpActiveModule != null && mpActiveModule.Name == moduleName;
        }

        public static bool IsModuleSectionComplete(string sectionName)
        {
            return false;
        }

        public static string GetLastCompletedModule()
        {
            return mLastCompletedModule;
        }

        public static string GetActiveModuleName()
        {
            return mpActiveModule == null ? null : mpActiveModule.Name;
        }

        /// <summary>
        /// Completes the active module when it is the named one and the condition holds.
        /// </summary>
        public static void CheckModule(Func<bool> condition, string moduleName)
        {
            if (IsModuleActive(moduleName) && condition())
            {
                Tutorial.Module completed = mpActiveModule;
                mpActiveModule = null;
                mLastCompletedModule = completed.Name;
                foreach (ITutorial listener in mpListeners.ToArray())
                {
                    listener.OnTutorialComplete(completed);
                }
            }
        }

        public static void RegisterInterface(ITutorial listener)
        {
            if (!mpListeners.Contains(listener))
            {
                mpListeners.Add(listener);
            }
        }
    }
}
