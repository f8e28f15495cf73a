/*
 * Routes published dictionaries to the handlers registered for their topic and converts each
 * dictionary to the type the handler asked for. Subscribe wraps the typed action in an untyped
 * one. Publish copies the matching handlers under the lock and then runs them after releasing it,
 * on the caller's thread and in subscription order, so a handler may subscribe without deadlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Interfaces;
using Newtonsoft.Json.Linq;

namespace Core.Engine
{
    public class EventAggregator : ISubscriber, IPublisher
    {
        private readonly List<KeyValuePair<string, Action<Dictionary<string, object>>>> subscriptions =
            new List<KeyValuePair<string, Action<Dictionary<string, object>>>>();

        public void Subscribe<T>(string topic, Action<T> action)
        {
            lock (subscriptions)
            {
                subscriptions.Add(new KeyValuePair<string, Action<Dictionary<string, object>>>(
                    topic, data => action(Convert<T>(data))));
            }
        }

        public void Publish(string topic, Dictionary<string, object> data)
        {
            KeyValuePair<string, Action<Dictionary<string, object>>>[] matching;
            lock (subscriptions)
            {
                // Topics match by exact, case-sensitive comparison, and a topic with no
                // subscribers is dropped silently. An exception from a handler or its conversion
                // reaches the publisher and skips the later handlers.
                matching = subscriptions.Where(s => s.Key == topic).ToArray();
            }
            foreach (var subscription in matching)
            {
                subscription.Value(data);
            }
        }

        /// <summary>
        /// A class other than string gets its properties from the entries of the same names; any
        /// other type gets the one value.
        /// </summary>
        private static T Convert<T>(Dictionary<string, object> data)
        {
            if (typeof(T).IsClass && typeof(T) != typeof(string))
            {
                return JObject.FromObject(data).ToObject<T>();
            }
            // Single throws unless the dictionary has exactly one entry; for example, {"value": 5}
            // converts to 5 for an int handler.
            return JToken.FromObject(data.Values.Single()).ToObject<T>();
        }
    }
}
