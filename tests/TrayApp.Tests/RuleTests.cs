/*
 * Checks the container's lifetime rules and the event aggregator's topic matching and payload
 * conversion. ISubscriber is shared within one container but differs between two containers built
 * by TestApp.Container, and each named IModulePlugin resolution returns a new instance. Topics
 * match only with exact case. A one-entry dictionary is converted to the subscribed type, and a
 * multi-entry dictionary fills the fields of a TrayAppNotification.
 */
using System.Collections.Generic;
using Core.Engine;
using Core.Interfaces;
using Core.Models;
using Xunit;

namespace TrayApp.Tests
{
    public class RuleTests
    {
        [Fact]
        public void ContainerSharesTypesPerContainerAndMakesNamedPluginsAnew()
        {
            var container = TestApp.Container();
            // The container registers itself, so resolving IContainer returns the same object.
            Assert.Same(container, container.Resolve<IContainer>());
            Assert.Same(container.Resolve<ISubscriber>(), container.Resolve<ISubscriber>());
            Assert.NotSame(container.Resolve<ISubscriber>(), TestApp.Container().Resolve<ISubscriber>());
            Assert.IsType<ModuleExePlugin>(container.Resolve<IModulePlugin>("exe"));
            Assert.IsType<ModulePlugin>(container.Resolve<IModulePlugin>("dll"));
            Assert.NotSame(container.Resolve<IModulePlugin>("dll"), container.Resolve<IModulePlugin>("dll"));
        }

        [Fact]
        public void AggregatorConvertsTheDataForExactlyTheSubscribedTopic()
        {
            var aggregator = new EventAggregator();
            var received = new List<object>();
            aggregator.Subscribe<bool>("Exit", value => received.Add(value));
            aggregator.Subscribe<string>("trapappwindow", value => received.Add(value));
            aggregator.Subscribe<int>("count", value => received.Add(value));
            aggregator.Subscribe<TrayAppNotification>("trayappnotification", value => received.Add(value));
            // This lowercase topic reaches no subscriber of "Exit". Only the next publish adds
            // true, so received holds exactly four items.
            aggregator.Publish("exit", new Dictionary<string, object> { { "exit", true } });
            aggregator.Publish("Exit", new Dictionary<string, object> { { "exit", true } });
            aggregator.Publish("trapappwindow", new Dictionary<string, object> { { "type", "front" } });
            // The long 3L arrives as int 3, which matches the int subscription and the boxed int
            // in the expected array.
            aggregator.Publish("count", new Dictionary<string, object> { { "value", 3L } });
            aggregator.Publish("trayappnotification", new Dictionary<string, object> { { "Title", "T" }, { "TimeOut", 5L } });
            Assert.Equal(new object[] { true, "front", 3 }, received.GetRange(0, 3));
            var notification = Assert.IsType<TrayAppNotification>(received[3]);
            Assert.Equal("T", notification.Title);
            Assert.Equal(5, notification.TimeOut);
            // Message is absent from the dictionary, so it stays null.
            Assert.Null(notification.Message);
        }
    }
}
