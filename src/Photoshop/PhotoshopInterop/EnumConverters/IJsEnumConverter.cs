namespace Photoshop.PhotoshopInterop.EnumConverters
{
    // The untyped face of IJsEnumConverter<TEnum>: JsEnumConverter keeps its converters by enum type
    // and takes the typed one back with a cast.
    interface IJsEnumConverter
    {
    }
}
