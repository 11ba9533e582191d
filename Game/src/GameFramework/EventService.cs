using System.Collections.Generic;

namespace GameFramework
{
    /// <summary>
    /// An event raised by a connection; listeners are found by its name.
    /// </summary>
    public class GameEvent
    {
        public readonly string eventName;

        public GameEvent(string eventName)
        {
            this.eventName = eventName;
        }
    }

    /// <summary>
    /// Connections raise events from their own threads with DispatchEvent; the events wait in a queue
    /// until update() (called each frame by ServerResultManager.Update) hands them to the listeners
    /// on the main thread, in the order they came.
    /// </summary>
    public class EventService : SingletonSystem<EventService>
    {
        public delegate void EventListener(GameEvent evt);

        private readonly Dictionary<string, EventListener> mListeners = new Dictionary<string, EventListener>();
        private readonly Queue<GameEvent> mEvents = new Queue<GameEvent>();

        public void RegisterListener(string eventName, EventListener listener)
        {
            EventListener listeners;
            mListeners.TryGetValue(eventName, out listeners);
            mListeners[eventName] = listeners + listener;
        }

        public void DispatchEvent(GameEvent evt)
        {
            lock (mEvents)
            {
                mEvents.Enqueue(evt);
            }
        }

        public void update()
        {
            while (true)
            {
                GameEvent evt;
                lock (mEvents)
                {
                    if (mEvents.Count == 0)
                        return;
                    evt = mEvents.Dequeue();
                }
                EventListener listeners;
                if (mListeners.TryGetValue(evt.eventName, out listeners) && listeners != null)
                    listeners(evt);
            }
        }
    }
}
