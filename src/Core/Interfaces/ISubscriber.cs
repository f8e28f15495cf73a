/*
 * Declares registering a typed handler for a topic; EventAggregator converts published
 * dictionaries to T.
 */
using System;

namespace Core.Interfaces
{
    public interface ISubscriber
    {
        void Subscribe<T>(string topic, Action<T> action);
    }
}
