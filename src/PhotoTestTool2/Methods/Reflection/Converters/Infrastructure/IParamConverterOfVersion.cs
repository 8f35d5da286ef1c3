namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure
{
    /// <summary>
    /// A converter of <typeparamref name="T"/> that a parameter asks for by its version marker
    /// (<see cref="MethodParameterAttribute.ConverterVersionMarker"/>) rather than the type's own converter.
    /// </summary>
    public interface IParamConverter<T, TVersion> : IParamConverter<T>
    {
    }
}
