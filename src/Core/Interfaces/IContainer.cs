namespace Core.Interfaces
{
    public interface IContainer
    {
        void RegisterInstance<T>(T instance);
        /// <summary>
        /// One shared instance per container.
        /// </summary>
        void RegisterType<TFrom, TTo>() where TTo : TFrom;
        /// <summary>
        /// A new instance at each resolve.
        /// </summary>
        void RegisterTypeNoSingleton<TFrom, TTo>() where TTo : TFrom;
        void RegisterTypeNoSingleton<TFrom, TTo>(string name) where TTo : TFrom;
        T Resolve<T>();
        T Resolve<T>(string name);
    }
}
