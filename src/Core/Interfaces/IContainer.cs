/*
 * Declares registration and resolution of services; in ContainerService, RegisterType means one
 * shared instance and the NoSingleton forms a new instance on each Resolve.
 */
namespace Core.Interfaces
{
    public interface IContainer
    {
        void RegisterInstance<T>(T instance);
        void RegisterType<TFrom, TTo>() where TTo : TFrom;
        void RegisterTypeNoSingleton<TFrom, TTo>() where TTo : TFrom;
        void RegisterTypeNoSingleton<TFrom, TTo>(string name) where TTo : TFrom;
        T Resolve<T>();
        T Resolve<T>(string name);
    }
}
