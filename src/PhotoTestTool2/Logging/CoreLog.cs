using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;

namespace PhotoTestTool2.Logging
{
    /// <summary>Центральная точка доступа к логгерам продукта. Через <see cref="Factory"/> принимает фабрику
    /// от хоста; до её установки возвращает no-op (<see cref="NullLogger"/>).
    /// </summary>
    public static class CoreLog
    {
        /// <summary>Фабрика логгеров. После смены кэш категорий сбрасывается.</summary>
        public static ILoggerFactory Factory
        {
            get => factory;
            [param: AllowNull]
            set
            {
                // Null resets to the no-op factory, so the getter never returns null.
                factory = value ?? NullLoggerFactory.Instance;
                // Cached loggers belong to the old factory, and clearing makes later For calls
                // create them from the new one. Loggers already handed out keep the old factory.
                loggers.Clear();
            }
        }

        /// <summary>
        /// One logger per category string. The same category returns the same instance until
        /// Factory is changed.
        /// </summary>
        private static readonly ConcurrentDictionary<string, ILogger> loggers = [];
        /// <summary>
        /// Volatile so that a factory set on one thread is seen by For calls on other threads.
        /// </summary>
        private static volatile ILoggerFactory factory = NullLoggerFactory.Instance;

        /// <summary>Возвращает логгер с категорией, равной полному имени типа <typeparamref name="T"/>.
        /// Логгеры кэшируются по категории.</summary>
        public static ILogger For<T>() => For(typeof(T));

        /// <inheritdoc cref="For{T}()"/>
        public static ILogger For(Type type) => For(type.FullName ?? type.Name);

        /// <summary>Возвращает логгер с произвольной категорией. Логгеры кэшируются по категории.</summary>
        public static ILogger For(string category) => loggers.GetOrAdd(category, c => factory.CreateLogger(c));

        /// <summary>Открывает scope со структурированными свойствами, переданными в виде пар ключ-значение.</summary>
        public static IDisposable? BeginPropertiesScope(this ILogger logger, params (string, object?)[] properties)
        {
            var dict = new Dictionary<string, object?>(properties.Length);
            // A later duplicate key overwrites the earlier value.
            foreach (var (key, value) in properties)
                dict[key] = value;
            return logger.BeginScope(dict);
        }

        /// <summary>Режет текст до <paramref name="maxLength"/> символов, добавляя остаток
        /// <c>"... &lt;truncated, total length N&gt;"</c>.</summary>
        public static string? Truncate(string? text, int maxLength = 4096)
        {
            if (text is null || text.Length <= maxLength)
                return text;
            // For example, 5000 characters with the default limit keep the first 4096, followed by
            // "... <truncated, total length 5000>".
            return string.Concat(text.AsSpan(0, maxLength), $"... <truncated, total length {text.Length}>");
        }
    }
}
