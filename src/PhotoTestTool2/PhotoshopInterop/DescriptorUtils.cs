/*
 * Validates and reads Photoshop ActionDescriptor and ActionList contents through extension
 * methods. The Check methods throw MalformedDescriptorException when a key is missing, or when a
 * value has another value type or object class. MakeString walks a descriptor recursively into one
 * flat string. GetData has Photoshop's scripting engine write a raw data value to a file. Its
 * byte-array overload routes that through a temporary file, which it reads back and then deletes.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using PhotoTestTool2.Properties;
using Photoshop;

namespace PhotoTestTool2.PhotoshopInterop;

/// <summary>
/// Provides utility methods for obtaining information about ActionDescriptor.
/// </summary>
public static class DescriptorUtils
{
    /// <summary>
    /// Missing keys are reported before the type is read, and both messages show the key as its
    /// char ID through the owning Application.
    /// </summary>
    public static void CheckKey(this ActionDescriptor descriptor, int key, PsDescValueType expectedType)
    {
        var app = descriptor.Application;
        if (!descriptor.HasKey(key))
            throw new MalformedDescriptorException(string.Format(StringResources.DescriptorUtilsExMiisingKeyFmt1,
                app.TypeIDToCharID(key)));
        var valueType = descriptor.GetType(key);
        if (valueType != expectedType)
            throw new MalformedDescriptorException(string.Format(
                StringResources.DescriptorUtilsExWrongValueTypeFmt3,
                app.TypeIDToCharID(key), valueType, expectedType));
    }

    public static void CheckObject(this ActionDescriptor descriptor, int key, int objectType)
    {
        var app = descriptor.Application;
        // The value-type check runs first, so a non-object value fails with the type message and
        // never reaches GetObjectType.
        descriptor.CheckKey(key, PsDescValueType.psObjectType);
        var valueType = descriptor.GetObjectType(key);
        if (valueType != objectType)
            throw new MalformedDescriptorException(string.Format(
                StringResources.DescriptorUtilsExWrongObjectTypeFmt3,
                app.TypeIDToCharID(key), valueType, objectType));
    }

    /// <summary>
    /// Unlike the descriptor form, this makes no presence check, and the message reports the index
    /// as a plain number.
    /// </summary>
    public static void CheckIndex(this ActionList list, int index, PsDescValueType expectedType)
    {
        var app = list.Application;
        var valueType = list.GetType(index);
        if (valueType != expectedType)
            throw new MalformedDescriptorException(string.Format(
                StringResources.DescriptorUtilsExWrongValueTypeAtIndexFmt3,
                index, valueType, expectedType));
    }

    public static void CheckObject(this ActionList list, int index, int objectType)
    {
        var app = list.Application;
        list.CheckIndex(index, PsDescValueType.psObjectType);
        var valueType = list.GetObjectType(index);
        if (valueType != objectType)
            throw new MalformedDescriptorException(string.Format(
                StringResources.DescriptorUtilsExWrongObjectTypeAtIndexFmt3,
                index, valueType, objectType));
    }

    /// <summary>
    /// Produces key and value text with no separators, in descriptor order. For example, a single
    /// boolean true under key 5 yields "5True". Values go through StringBuilder.Append, so doubles
    /// are formatted with the current culture.
    /// </summary>
    public static string MakeString(this ActionDescriptor desc)
    {
        var builder = new StringBuilder();
        MakeString(desc, builder);

        return builder.ToString();
    }

    private static void MakeString(this ActionDescriptor desc, StringBuilder builder)
    {
        for (var idx = 0; idx < desc.Count; idx++)
        {
            var key = desc.GetKey(idx);
            var valueType = desc.GetType(key);
            // Only the descriptor form writes keys; list items contribute their values alone.
            builder.Append(key);
            // Value types without a case here, such as references, classes or raw data, leave only
            // the key in the output.
            switch (valueType)
            {
                case PsDescValueType.psBooleanType:
                    builder.Append(desc.GetBoolean(key));
                    break;
                case PsDescValueType.psDoubleType:
                    builder.Append(desc.GetDouble(key));
                    break;
                case PsDescValueType.psIntegerType:
                    builder.Append(desc.GetInteger(key));
                    break;
                case PsDescValueType.psStringType:
                    builder.Append(desc.GetString(key));
                    break;
                case PsDescValueType.psEnumeratedType:
                    builder.Append(desc.GetEnumerationType(key));
                    builder.Append(desc.GetEnumerationValue(key));
                    break;
                case PsDescValueType.psUnitDoubleType:
                    builder.Append(desc.GetUnitDoubleType(key));
                    builder.Append(desc.GetUnitDoubleValue(key));
                    break;
                case PsDescValueType.psObjectType:
                    builder.Append(desc.GetObjectType(key));
                    // Nested objects and lists recurse into the same builder, so their contents
                    // appear inline after the parent key and class ID.
                    desc.GetObjectValue(key).MakeString(builder);
                    break;
                case PsDescValueType.psListType:
                    desc.GetList(key).MakeString(builder);
                    break;
            }
        }
    }

    private static void MakeString(this ActionList list, StringBuilder builder)
    {
        for (var idx = 0; idx < list.Count; idx++)
        {
            switch (list.GetType(idx))
            {
                case PsDescValueType.psBooleanType:
                    builder.Append(list.GetBoolean(idx));
                    break;
                case PsDescValueType.psDoubleType:
                    builder.Append(list.GetDouble(idx));
                    break;
                case PsDescValueType.psIntegerType:
                    builder.Append(list.GetInteger(idx));
                    break;
                case PsDescValueType.psStringType:
                    builder.Append(list.GetString(idx));
                    break;
                case PsDescValueType.psEnumeratedType:
                    builder.Append(list.GetEnumerationType(idx));
                    builder.Append(list.GetEnumerationValue(idx));
                    break;
                case PsDescValueType.psUnitDoubleType:
                    builder.Append(list.GetUnitDoubleType(idx));
                    builder.Append(list.GetUnitDoubleValue(idx));
                    break;
                case PsDescValueType.psObjectType:
                    builder.Append(list.GetObjectType(idx));
                    list.GetObjectValue(idx).MakeString(builder);
                    break;
                case PsDescValueType.psListType:
                    list.GetList(idx).MakeString(builder);
                    break;
            }
        }
    }

    /// <summary>
    /// Gets raw data from ActionDescriptor.
    /// </summary>
    /// <param name="descriptor">Parent descriptor.</param>
    /// <param name="key">An identifier for a method that extracts the value from the descriptor.</param>
    /// <param name="path">File, where data will be written. If nor exists, it will be reated. If exists, it will be overwrote.</param>
    /// <returns>The full path to the file into which the data was written.</returns>
    public static string GetData(this ActionDescriptor descriptor, int key, string path)
    {
        var app = descriptor.Application;
        // The full path is both handed to the script and returned to the caller, so both refer to
        // the same file.
        path = Path.GetFullPath(path);
        // The script receives the descriptor, key and path as arguments 0 to 2 and writes the
        // bytes from getData with BINARY encoding. Its last expression, the File object's error
        // text, is what comes back here, and any non-empty text becomes an IOException.
        string error = app.DoJavaScript(@"var desc = arguments[0];
var key = arguments[1];
var filePath = arguments[2];
var data = desc.getData(key);
var datFile = new File(filePath);
datFile.encoding = 'BINARY';
datFile.open('w');
datFile.write(data);
datFile.close();
datFile.error;", new object[] { descriptor, key, path });
        if (!string.IsNullOrEmpty(error))
            throw new IOException("I/O error when trying write data on disk:" + error);

        return path;
    }

    public static byte[] GetData(this ActionDescriptor descriptor, int key)
    {
        // GetTempFileName creates an empty file, which the script then overwrites.
        string path = Path.GetTempFileName();
        try
        {
            descriptor.GetData(key, path);
            return File.ReadAllBytes(path);
        }
        catch (IOException e)
        {
            // I/O failures from the script or from the read are rethrown as COMException, with the
            // original kept as the inner exception.
            throw new COMException("Error working with temporary file: " + e.Message, e);
        }
        finally
        {
            // The temporary file is deleted whether or not the read succeeded.
            IOLib.FilesystemUtils.DeleteFile(path, noExceptions: false);
        }
    }
}
