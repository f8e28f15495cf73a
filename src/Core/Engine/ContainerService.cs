/*
 * Wraps a Unity container behind IContainer. RegisterType registers a singleton, so every Resolve
 * of TFrom returns one shared instance. The NoSingleton variants build a new instance on each
 * Resolve, and the named variant lets callers choose among several implementations of one
 * interface by name.
 */
using Core.Interfaces;
using Unity;

namespace Core.Engine
{
    public class ContainerService : IContainer
    {
        private readonly IUnityContainer container;

        public ContainerService()
        {
            container = new UnityContainer();
        }

        public void RegisterInstance<T>(T instance)
        {
            container.RegisterInstance(instance);
        }

        public void RegisterType<TFrom, TTo>() where TTo : TFrom
        {
            container.RegisterSingleton<TFrom, TTo>();
        }

        public void RegisterTypeNoSingleton<TFrom, TTo>() where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>();
        }

        public void RegisterTypeNoSingleton<TFrom, TTo>(string name) where TTo : TFrom
        {
            container.RegisterType<TFrom, TTo>(name);
        }

        public T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public T Resolve<T>(string name)
        {
            return container.Resolve<T>(name);
        }
    }
}
