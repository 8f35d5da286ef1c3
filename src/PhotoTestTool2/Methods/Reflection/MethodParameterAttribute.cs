/*
 * Marks a property as a method parameter. Name is its key in the text form. MethodFactory uses
 * Enum2Int and ConverterVersionMarker when converting, the two Xml flags when filtering output,
 * and ParsePriority when ordering parsing. The base attribute writes to both targets, while the
 * two subclasses each write to one and take an IsRequired value.
 */
using System;
using PhotoTestTool2.Methods.Reflection.Converters.Infrastructure;

namespace PhotoTestTool2.Methods.Reflection;

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class MethodParameterAttribute : Attribute
{
    public String Name { get; }
    public bool Enum2Int { get; }

    /// <summary>
    /// Marker gives opportunity to set explicit version for converter. It must be marker type that absolutely unique.
    /// Example: Option&lt;ImageOrVideoFile&gt; => OptionVersionMarker
    /// </summary>
    public Type? ConverterVersionMarker { get; init; }

    /// <summary>
    /// Protected setters let only subclasses narrow which outputs include the parameter.
    /// </summary>
    public bool WriteToProjectXml { get; protected set; }
    public bool WriteToWorkerXml { get; protected set; }
    /// <summary>
    /// Public setter, so it can be given in attribute usage; higher values are parsed first.
    /// </summary>
    public int ParsePriority { get; set; }
    public bool IsRequired { get; protected set; } = true;

    public MethodParameterAttribute(String name) : this(name, false, 0)
    { }

    public MethodParameterAttribute(String name, bool enum2int) : this(name, enum2int, 0)
    { }

    /// <summary>
    /// Both public constructors pass 0 here, so a different priority comes only through the
    /// ParsePriority setter.
    /// </summary>
    protected MethodParameterAttribute(String name, bool enum2int, int parseOrder)
    {
        Name = name;
        Enum2Int = enum2int;
        ParsePriority = parseOrder;

        WriteToWorkerXml = WriteToProjectXml = true;
    }
}

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class ProjectMethodParameterAttribute : MethodParameterAttribute
{
    /// <summary>
    /// The base constructor first enables both targets; these assignments then limit output to
    /// project XML.
    /// </summary>
    public ProjectMethodParameterAttribute(String name, bool enum2int = false, bool isRequired = true) : base(name, enum2int)
    {
        IsRequired = isRequired;
        WriteToWorkerXml = false;
        WriteToProjectXml = true;
    }
}

[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
public class WorkerMethodParameterAttribute : MethodParameterAttribute
{
    /// <summary>
    /// As with the project variant, this overrides the base's both-targets default, leaving only
    /// worker XML.
    /// </summary>
    public WorkerMethodParameterAttribute(String name, bool enum2int = false, bool isRequired = true) : base(name, enum2int)
    {
        IsRequired = isRequired;
        WriteToWorkerXml = true;
        WriteToProjectXml = false;
    }
}
