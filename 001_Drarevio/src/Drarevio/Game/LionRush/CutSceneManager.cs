/*
 * Registers cutscene state machines under the name of their CutsceneType and gives the rest of the
 * game one place to find, show, hide and drive them. Initialize creates the name-to-FSM dictionary
 * and can fill it from a list whose index is the CutsceneType. Every lookup, activation and event
 * method reads that dictionary, so Initialize must run first, and again after Deinitialize, which
 * destroys every registered object and drops the dictionary. SendEvent forwards an event only if
 * the FSM declares it.
 */
namespace Drarevio.Game.LionRush
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    using Drarevio.Library.Pattern;
    using Drarevio.Debug;
    using HutongGames.PlayMaker;

    public class CutSceneManager : SingletonGeneric<CutSceneManager>
    {
        public Dictionary<string, PlayMakerFSM> CutsceneList;

        /// <summary>
        /// Creates the dictionary without registering any cutscene.
        /// </summary>
        public void Initialize()
        {
            this.Initialize(null);
        }

        public void Initialize(List<PlayMakerFSM> cutsceneList)
        {
            if (this.CutsceneList == null)
            {
                // The dictionary is created only when absent, so calling Initialize again keeps
                // the existing entries and adds to them.
                this.CutsceneList = new Dictionary<string, PlayMakerFSM>((int)CutsceneType.Count);
            }

            if (cutsceneList != null)
            {
                for (int i = 0; i < cutsceneList.Count; i++)
                {
                    // The list position is cast to CutsceneType, so element 0 becomes the enum's
                    // zero value and the list must follow the enum's order.
                    this.AddCutscene((CutsceneType)i, cutsceneList[i]);
                }
            }
        }

        public void Deinitialize()
        {
            foreach (PlayMakerFSM item in this.CutsceneList.Values)
            {
                try
                {
                    // A failed destroy is swallowed, so the remaining objects are still destroyed
                    // and the dictionary is still cleared.
                    GameObject.Destroy(item.gameObject);
                }
                catch { }
            }

            this.CutsceneList.Clear();
            // The dictionary is set to null, not just emptied; every member except Initialize
            // dereferences it and throws until Initialize runs again.
            this.CutsceneList = null;
        }

        public void AddCutscene(CutsceneType type, PlayMakerFSM cutscene)
        {
            try
            {
                // Dictionary.Add rejects a duplicate name and the error is only logged, so the
                // first FSM registered for a type stays. ArgumentNullException derives from
                // ArgumentException, so it must be caught first.
                this.CutsceneList.Add(type.Name(), cutscene);
            }
            catch (ArgumentNullException ex)
            {
                DrarevioDebug.LogError(ex.Message);
                DrarevioDebug.LogError(ex.StackTrace);
            }
            catch (ArgumentException ex)
            {
                DrarevioDebug.LogError(ex.Message);
                DrarevioDebug.LogError(ex.StackTrace);
            }
        }

        public void RemoveCutscene(CutsceneType type)
        {
            string key = type.Name();
            // An unregistered type is ignored.
            if (this.CutsceneList.ContainsKey(key))
            {
                this.CutsceneList.Remove(key);
            }
        }

        public PlayMakerFSM GetCutscene(CutsceneType type)
        {
            PlayMakerFSM result = null;
            // A miss leaves result null, so callers get null for an unregistered type.
            if (!this.CutsceneList.TryGetValue(type.Name(), out result))
            {
                result = null;
            }
            return result;
        }

        public void DeactivateCutscene(CutsceneType type)
        {
            string key = type.Name();
            if (!this.CutsceneList.ContainsKey(key))
            {
                return;
            }
            PlayMakerFSM item = this.CutsceneList[key];
            item.gameObject.SetActive(false);
        }

        public PlayMakerFSM ActivateCutscene(CutsceneType type)
        {
            PlayMakerFSM item = this.GetActiveCutscene(type);
            // The type must be registered, because item is used without a null check. Only an
            // inactive cutscene is switched on and sent the reset event, so activating one that is
            // already running does not restart it.
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
                item.SendEvent("reset");
            }
            return item;
        }

        public PlayMakerFSM GetActiveCutscene(CutsceneType type)
        {
            // Returns the registered FSM whether or not its object is active.
            string key = type.Name();
            if (!this.CutsceneList.ContainsKey(key))
            {
                return null;
            }
            return this.CutsceneList[key];
        }

        /// <summary>
        /// Check a FSM Event is available
        /// </summary>
        /// <param name="type">Find the FSM</param>
        /// <param name="eventName">Event name in the FSM, just check the name, does not care the global or local</param>
        /// <param name="eventInstance">The instance than finded</param>
        public bool HasEvent(CutsceneType type, string eventName, out FsmEvent eventInstance)
        {
            string key = type.Name();
            eventInstance = null;// initialize result;

            // check to see if the fsm instance exist
            if (!this.CutsceneList.ContainsKey(key))
            {
                DrarevioDebug.LogError("Cutscene instance does not exist:", type);
                return false;
            }

            // check to see if the event exist
            PlayMakerFSM fsm = this.CutsceneList[key];
            bool eventExist = false;
            // Scans the FSM's declared events one by one, comparing names case-sensitively and
            // ordinally; the first match wins.
            foreach (FsmEvent event_ in fsm.FsmEvents)
            {
                if (event_.Name.Equals(eventName))
                {
                    eventExist = true;
                    eventInstance = event_;
                    break;
                }
            }
            return eventExist;
        }

        /// <summary>
        /// Send the event to the FSM if the FSM exists and the event is available
        /// </summary>
        /// <param name="type">Which FSM to send event</param>
        /// <param name="eventName">The event name to send</param>
        /// <returns>The event handled or not</returns>
        public bool SendEvent(CutsceneType type, string eventName)
        {
            bool result = false;

            PlayMakerFSM fsm = this.GetCutscene(type);
            FsmEvent eventInstance;
            //check eventName is available
            if (fsm != null && this.HasEvent(type, eventName, out eventInstance))
            {
                fsm.SendEvent(eventInstance.Name);
                result = true;
            }
            return result;
        }

        public void DeactivateCutsceneCamera(CutsceneType type)
        {
            string key = type.Name();
            if (!this.CutsceneList.ContainsKey(key))
            {
                return;
            }
            PlayMakerFSM item = this.CutsceneList[key];
            // Uses the legacy GameObject.camera shortcut; the object stays active and only its
            // camera stops rendering.
            item.gameObject.camera.enabled = false;
        }

        public PlayMakerFSM ActivateCutsceneCamera(CutsceneType type)
        {
            PlayMakerFSM item = this.GetActiveCutscene(type);
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.camera.enabled = true;
            }
            return item;
        }
    }
}
