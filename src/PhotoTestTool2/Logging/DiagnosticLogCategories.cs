namespace PhotoTestTool2.Logging
{
    /// <summary>Именование категорий диагностических логгеров.</summary>
    public static class DiagnosticLogCategories
    {
        /// <summary>Префикс всех диагностических категорий.</summary>
        public const string Prefix = "PhotoTestTool2.Diagnostics.";

        /// <summary>Категория диагностического логгера для указанного класса в заданной области.</summary>
        public static string For<T>(DiagnosticArea area) => For(area, typeof(T).FullName ?? typeof(T).Name);

        /// <summary>Категория диагностического логгера для указанной категории в заданной области.</summary>
        public static string For(DiagnosticArea area, string category) => $"{Prefix}{area}.{category}";
    }
}
