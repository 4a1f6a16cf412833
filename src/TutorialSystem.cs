using System;
using System.Collections.Generic;
using UnityEngine;

namespace BravoVel
{
    /// <summary>
    /// Runs a tutorial made of modules in order, each with a name and a section, as Data/Tutorial.txt
    /// lists them. Listeners hear each module begin and complete.
    /// </summary>
    public class TutorialSystem : MonoBehaviour
    {
        public static TutorialSystem Instance { get; private set; }

        protected static readonly List<ITutorial> mpListeners = new List<ITutorial>();
        protected static List<Tutorial.Module> mpModules = new List<Tutorial.Module>();
        protected static readonly List<Tutorial.Module> mpCompleted = new List<Tutorial.Module>();
        protected static Tutorial.Module mpActiveModule;
        protected static string mLastCompletedModule;

        /// <summary>
        /// The scene's tutorial system starts with no tutorial running and no listener.
        /// </summary>
        protected virtual void Awake()
        {
            Instance = this;
            mpListeners.Clear();
            Begin(new List<Tutorial.Module>());
        }

        /// <summary>
        /// Starts the given modules from the first, with nothing completed.
        /// </summary>
        protected static void Begin(List<Tutorial.Module> modules)
        {
            mpModules = modules;
            mpCompleted.Clear();
            mLastCompletedModule = null;
            mpActiveModule = null;
            if (modules.Count > 0)
                Activate(modules[0]);
        }

        private static void Activate(Tutorial.Module module)
        {
            mpActiveModule = module;
            foreach (ITutorial listener in mpListeners.ToArray())
            {
                listener.OnTutorialBegin(module);
            }
        }

        /// <summary>
        /// Completes the active module and begins the next one, if any.
        /// </summary>
        protected static void CompleteActiveModule()
        {
            Tutorial.Module completed = mpActiveModule;
            if (completed == null)
                return;
            mpActiveModule = null;
            mpCompleted.Add(completed);
            mLastCompletedModule = completed.Name;
            foreach (ITutorial listener in mpListeners.ToArray())
            {
                listener.OnTutorialComplete(completed);
            }
            int next = mpModules.IndexOf(completed) + 1;
            if (next < mpModules.Count)
                Activate(mpModules[next]);
        }

        public static bool IsModuleActive(string moduleName)
        {
            return mpActiveModule != null && mpActiveModule.Name == moduleName;
        }

        /// <summary>
        /// True once every module of the section in the running tutorial is completed.
        /// </summary>
        public static bool IsModuleSectionComplete(string sectionName)
        {
            List<Tutorial.Module> section = mpModules.FindAll(m => m.Section == sectionName);
            return section.Count > 0 && section.TrueForAll(mpCompleted.Contains);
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
                CompleteActiveModule();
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
