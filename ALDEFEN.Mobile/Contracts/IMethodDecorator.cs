/*
 * Init receives the target instance, method and arguments; the other members are hooks for entry,
 * exit and exceptions.
 */
using System;
using System.Reflection;

namespace ALDEFEN.Mobile.Contracts
{
    public interface IMethodDecorator
    {
        void Init(object instance, MethodBase method, object[] args);

        void OnEntry();

        void OnExit();

        void OnException(Exception exception);
    }
}
