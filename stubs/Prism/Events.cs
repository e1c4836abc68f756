// Stand-in for Prism.Events (Prism 8): an aggregator with one event per type, and events that
// reach their subscribers.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEvent GetEvent<TEvent>() where TEvent : new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, object> _events = new();

        public TEvent GetEvent<TEvent>() where TEvent : new()
        {
            if (!_events.TryGetValue(typeof(TEvent), out var e))
            {
                e = new TEvent();
                _events[typeof(TEvent)] = e;
            }
            return (TEvent)e;
        }
    }

    public class PubSubEvent
    {
        private readonly List<Action> _subscribers = new();

        /// <summary>
        /// Holds actions strongly, returning nothing; Prism by default holds them weakly and
        /// returns a SubscriptionToken.
        /// </summary>
        public void Subscribe(Action action) => _subscribers.Add(action);

        public void Publish()
        {
            foreach (var subscriber in _subscribers.ToArray()) subscriber();
        }
    }
}
