/*
 * Option records for converters: parsing carries user image info, serializing carries the
 * ForProject and Enum2Int flags.
 */
using PhotoTestTool2.TemplateExport;

namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

public record ParamConverterParseOptions(TemplateUserImageInfo UserImageInfo);

public record ParamConverterSerializeOptions(bool ForProject, bool Enum2Int);
