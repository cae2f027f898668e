/*
 * Concrete logger that keeps the source given at construction and always reports to the shared
 * LogManager.Instance.
 */
namespace Siemens.Collaboration.Net.Logging.Core
{
    internal sealed class Logger<TSource> : LoggerBase<TSource>
    {
        TSource _source;

        public Logger(TSource source, LoggerSettings settings=null) : base(settings)
        {
            _source = source;
        }

        protected override ILogManager Manager => LogManager.Instance;

        protected override TSource Source => _source;
    }
}
