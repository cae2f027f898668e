/*
 * Base for loggers. Explicit settings win; otherwise settings come from a LogCategoryAttribute on
 * the source type (inherited ones included), then from one on its assembly, and finally from a new
 * LoggerSettings. Subclasses supply Source and Manager, which the explicit interface members
 * expose.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Siemens.Collaboration.Net.Logging.Core
{
    internal abstract class LoggerBase<TSource> : HideObjectMembersBase, ILogger<TSource>
    {
        protected abstract TSource Source { get; }
        protected abstract ILogManager Manager { get; }

        public LoggerSettings Settings { get; private set; }

        protected LoggerBase(LoggerSettings settings=null)
        {
            Settings = settings ?? GetSettings(typeof(TSource));
        }

        private LoggerSettings GetSettings(Type context)
        {
            try
            {
                // SingleOrDefault throws when more than one attribute is found; the catch rewraps
                // that as an ApplicationException naming the type and assembly.
                var typeSettings = context.GetCustomAttributes<LogCategoryAttribute>(true).Select(x => x.Settings).SingleOrDefault();
                var assemblySettings = context.Assembly.GetCustomAttributes<LogCategoryAttribute>().Select(x => x.Settings).SingleOrDefault();
                return typeSettings ?? assemblySettings ?? new LoggerSettings();
            }
            catch (Exception ex)
            {
                throw new ApplicationException($"Multiple {nameof(LogCategoryAttribute)} instances found on context type '{context.Name} or its assembly {context.Assembly.FullName}", ex);
            }
        }

        TSource ILogger<TSource>.Source => Source;

        ILogManager ILogger.Manager => Manager;

        object ILogger.Source => Source;
    }
}
