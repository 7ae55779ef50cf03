/*
 * Named-event hub: listeners register under a string, and TriggerEvent invokes every listener
 * stored under that name. All three methods read and write the dictionary of the
 * Singleton<EventController> instance, not that of the object they are called on.
 */
using System.Collections.Generic;
using UnityEngine.Events;


public class EventController : Singleton<EventController> {
    
    private Dictionary<string, UnityEvent> eventDictionary = new Dictionary<string, UnityEvent>();

    public void StartListening(string eventName, UnityAction listener, bool alsoStopOlderListeners = true) {
        // By default the same listener is removed first, so registering it again does not make it
        // fire twice per trigger.
        if (alsoStopOlderListeners) {
            StopListening(eventName, listener);
        }

        UnityEvent thisEvent = null;
        if (Singleton<EventController>.I.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.AddListener(listener);
        }
        else {
            thisEvent = new UnityEvent(); 
            thisEvent.AddListener(listener);
            Singleton<EventController>.I.eventDictionary.Add(eventName, thisEvent);
        }
    }


    public void StopListening(string eventName, UnityAction listener) {
        if (Singleton<EventController>.I == null) {
            return; 
        }
        UnityEvent thisEvent = null;
        if (Singleton<EventController>.I.eventDictionary != null && Singleton<EventController>.I.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// Names with no registered listeners are ignored.
    /// </summary>
    public void TriggerEvent(string eventName) {
        if (Singleton<EventController>.I.eventDictionary == null) {
            return;
        }
        UnityEvent thisEvent = null;
        if (Singleton<EventController>.I.eventDictionary.TryGetValue(eventName, out thisEvent)) {
            thisEvent.Invoke();
        }
    }
}
