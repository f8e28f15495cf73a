/*
 * Declares publishing a dictionary of values under a topic to its subscribers.
 */
using System.Collections.Generic;

namespace Core.Interfaces
{
    public interface IPublisher
    {
        void Publish(string topic, Dictionary<string, object> data);
    }
}
