/*
 * Holds one typed value and a property name; Set looks the property up by reflection on the
 * LightSource's runtime type and writes the value, doing nothing when no public property has that
 * name.
 */
using System.Reflection;

namespace PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

public class LightSourceArgument<T> : ILightSourceArgument
{
    private T value;
    private string propertyName;

    public LightSourceArgument(T value, string propertyName)
    {
        this.value = value;
        this.propertyName = propertyName;
    }

    public void Set(LightSource lightSource)
    {
        PropertyInfo prop = lightSource.GetType().GetProperty(propertyName);
        if (prop != null)
            prop.SetValue(lightSource, value);
    }
}
