using System;
using System.Reflection;
using ALDEFEN.Mobile.Contracts;

namespace ALDEFEN.Mobile.Attributes
{
    /// <summary>
    /// Applied through MethodDecorator.Fody, which calls Init, then OnEntry, then OnExit or
    /// OnException around each marked method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Assembly | AttributeTargets.Module)]
    public class LoggingAttribute : Attribute , IMethodDecorator
    {
        private string _methodName;

        public LoggingAttribute()
        {
        }

        public void Init(object instance, MethodBase method, object[] args)
        {
            // Built once per call in Init so OnEntry and OnExit report the same name, e.g.
            // "ALDEFEN.Mobile.Data.UserRepository.Dispose".
            _methodName = $"{method.DeclaringType.FullName}.{method.Name}";
        }

        // This method is executed at run time before executing the target method.
        public void OnEntry()
        {
            string message = $"OnEntry: {_methodName}";
            // a very little logging in order not to slow down the performance

            Xamarin.Insights.Track(message);
        }

        // This method is executed at run time when the target method successfully completes.
        public void OnExit()
        {
            string message = $"OnExit: {_methodName}";
            // a very little logging in order not to slow down the performance
            Xamarin.Insights.Track(message);
        }

        // This method is executed when the target method throws an exception.
        public void OnException(Exception exception)
        {
            // Only the exception is reported here, without the method name held in _methodName.
            Xamarin.Insights.Report(exception, Xamarin.Insights.Severity.Error);
        }
    }
}
