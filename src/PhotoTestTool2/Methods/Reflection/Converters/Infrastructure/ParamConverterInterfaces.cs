/*
 * Defines converters that parse method parameter values from strings and write them into a
 * StringBuilder, each call taking its own options object. The generic form adds typed overloads
 * beside the untyped ones, which take a target Type or an object. ILightSourceArgument receives a
 * LightSource through Set.
 */
using SpriteLib;
using System;
using System.Text;

namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure
{
    public interface IParamConverter
    {
        object ParseValue(Type type, string stringValue, ParamConverterParseOptions options);
        void SerializeValue(object propValue, StringBuilder builder, ParamConverterSerializeOptions options);
    }

    public interface IParamConverter<T> : IParamConverter
    {
        T ParseValue(string stringValue, ParamConverterParseOptions options);
        void SerializeValue(T propValue, StringBuilder builder, ParamConverterSerializeOptions options);
    }

    public interface ILightSourceArgument
    {
        void Set(LightSource lightSource);
    }
}
