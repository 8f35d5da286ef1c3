/*
 * Adds a version type parameter and inherits parsing and serialization unchanged.
 */
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

namespace PhotoTestTool2.Methods.Reflection.Converters;

public abstract class ParamConverterBase<T, TVersion> : ParamConverterBase<T>, IParamConverter<T, TVersion>
{
}
