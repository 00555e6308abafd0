// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine, not rebuilt): the enabled event systems,
// current (the first one enabled) and the pointer-over-UI question, which the host answers through a flag.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

        /// <summary>
        /// Stand-in setting: whether the pointer is over a UI element (no UI raycasts are made here). The host
        /// or a test sets it; IsPointerOverGameObject returns it for every pointer.
        /// </summary>
        public static bool PointerOverUI;

        /// <summary>The first enabled event system that is not destroyed, null if none.</summary>
        public static EventSystem current
        {
            get
            {
                s_EventSystems.RemoveAll(e => e == null);
                return s_EventSystems.Count > 0 ? s_EventSystems[0] : null;
            }
        }

        /// <summary>Stand-in call for a new world: forgets every event system and clears PointerOverUI.</summary>
        public static void ResetStandIn()
        {
            s_EventSystems.Clear();
            PointerOverUI = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!s_EventSystems.Contains(this))
            {
                s_EventSystems.Add(this);
            }
        }

        protected override void OnDisable()
        {
            s_EventSystems.Remove(this);
            base.OnDisable();
        }

        public bool IsPointerOverGameObject()
        {
            return PointerOverUI;
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            return PointerOverUI;
        }
    }
}
