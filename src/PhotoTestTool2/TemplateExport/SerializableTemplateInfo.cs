/*
 * Caches a parsed TemplateInfo for a project in latestParseState.xml under the project's database
 * folder, together with the application version, the project's resources path and a hash of the
 * project. Serialize writes the template as an XML string nested inside the outer record.
 * Deserialize reads it back and returns null when the file is missing or unreadable, the template
 * string is blank, the project hash no longer matches or the inner XML fails to parse. It throws
 * instead when the stored version differs from the running assembly's version.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using IOLib;
using PhotoTestTool2.Project;
using PhotoTestTool2.Serialization;

namespace PhotoTestTool2.TemplateExport;

[DataContract]
public class SerializableTemplateInfo {
    /// <summary>
    /// Set once by the static constructor from the executing assembly and compared against the
    /// stored Version on load.
    /// </summary>
    public static readonly Version CurrentVersion;
    
    /// <summary>
    /// The serialized form of <see cref="Template"/>.
    /// </summary>
    [DataMember]
    public string TemplateString { get; private set; }
    
    /// <summary>
    /// A TemplateInfo that's encapsulated in this serialization-friendly class.
    /// </summary>
    public TemplateInfo Template { get; private set; }
    
    /// <summary>
    /// Application version at the time the template was serialized.
    /// Need to serialize the info and reject the entire state in case
    /// the version changes.
    /// </summary>
    [DataMember]
    public Version Version { get; private set; }
    
    /// <summary>
    /// A path to the Resources of the project that the current template is linked to.
    /// </summary>
    [DataMember]
    public string ProjectResourcesPath { get; private set; }

    /// <summary>
    /// A project hash to control changes to the project file.
    /// </summary>
    [DataMember]
    public string ProjectHash { get; private set; }

    static SerializableTemplateInfo() {
        CurrentVersion = Assembly.GetExecutingAssembly().GetName().Version;
    }
    
    /// <summary>
    /// Only Serialize calls this; DataContractSerializer creates instances on read without running
    /// constructors, so these null checks do not apply to loaded data.
    /// </summary>
    private SerializableTemplateInfo(TemplateInfo template, Ptt2Project project) {
        ArgumentNullException.ThrowIfNull(template, nameof(template));
        ArgumentNullException.ThrowIfNull(project, nameof(project));

        Version = Assembly.GetExecutingAssembly().GetName().Version;
        Template = template;
        ProjectResourcesPath = project.ResourcesPath;
        ProjectHash = project.ComputeHash();

        TemplateString = SerializeTemplateInfo(template);
    }
    
    public bool IsVersionValid()
        => Version == CurrentVersion;
    
    private static string GetXmlPath(Ptt2Project project)
        => Path.Combine(project.DataBasePath, "latestParseState.xml");
    
    public static void Serialize(TemplateInfo template, Ptt2Project project) {
        var state = new SerializableTemplateInfo(template, project);

        var latestStatePath = GetXmlPath(project);
        var serializer = GetSerializer<SerializableTemplateInfo>();
        Directory.CreateDirectory(Path.GetDirectoryName(latestStatePath)!);
        
        // FileMode.Create overwrites any previous cache file.
        using var stream = new FileStream(latestStatePath, FileMode.Create);
        serializer.WriteObject(stream, state);
    }

    public static SerializableTemplateInfo? Deserialize(Ptt2Project project) {
        var latestStatePath = GetXmlPath(project);
        SerializableTemplateInfo result;
        var serializer = GetSerializer<SerializableTemplateInfo>();
        
        try {
            using var stream = new FileStream(latestStatePath, FileMode.Open);
            result = (SerializableTemplateInfo)serializer.ReadObject(stream);
        }
        catch (IOException) { // file not found or something
            return null;
        }
        catch (SerializationException) {
            return null;
        }

        if (result is null || string.IsNullOrWhiteSpace(result.TemplateString)) {
            return null;
        }
        
        // Unlike the other rejections this throws InvalidDataException, so callers must handle a
        // cache written by a different build.
        if (!result.IsVersionValid()) {
            throw new InvalidDataException(
                $"SerializableTemplateInfo.Deserialize: data version mismatch. Expected: {CurrentVersion}, given: {result.Version}"
            );
        }

        // Any change to the project since the cache was written makes the hashes differ, and the
        // cache is ignored.
        if (result.ProjectHash != project.ComputeHash()) {
            return null;
        }
        
        try {
            // Template is not a data member, so it is null after ReadObject until it is rebuilt
            // here from the nested string.
            result.Template = DeserializeTemplateInfo(result.TemplateString);
        }
        catch (SerializationException) {
            return null;
        }

        return result;
    }

    public static bool IsCachedTemplateDataAvailable(Ptt2Project project)
        => File.Exists(GetXmlPath(project));

    public static void ClearCachedTemplateData(Ptt2Project project) {
        FilesystemUtils.DeleteFile(GetXmlPath(project), deleteIntoRecycleBin: false);
    }
    
    private static string SerializeTemplateInfo(TemplateInfo template) {
        var serializer = GetSerializer<TemplateInfo>();
        using var ms = new MemoryStream();
        using (XmlDictionaryWriter.CreateTextWriter(ms, Encoding.UTF8)) {
            serializer.WriteObject(ms, template);
            // WriteObject leaves the stream at its end; rewinding lets the reader return the whole
            // XML text.
            ms.Seek(0, SeekOrigin.Begin);
            using var r = new StreamReader(ms);
            return r.ReadToEnd();
        }
    }

    private static TemplateInfo DeserializeTemplateInfo(string templateString) {
        var serializer = GetSerializer<TemplateInfo>();
        using var textReader = new StringReader(templateString);
        using var xmlReader = XmlReader.Create(textReader);
        return (TemplateInfo)serializer.ReadObject(xmlReader)!;
    }

    /// <summary>
    /// Builds a new serializer on each call with the same settings. PreserveObjectReferences keeps
    /// shared or cyclic references intact, and the item limit is raised to int.MaxValue; the custom
    /// type resolver and the color-model surrogate provider are attached as well.
    /// </summary>
    private static DataContractSerializer GetSerializer<T>() {
        var settings = new DataContractSerializerSettings {
            DataContractResolver = new CustomSerializationTypeResolver(),
            IgnoreExtensionDataObject = true,
            PreserveObjectReferences = true,
            MaxItemsInObjectGraph = int.MaxValue
        };

        var serializer = new DataContractSerializer(typeof(T), settings);
        serializer.SetSerializationSurrogateProvider(new ColorModelSurrogateProvider());
        return serializer;
    }
}
