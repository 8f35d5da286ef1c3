using System;
using System.Runtime.Serialization;
using System.Xml;

namespace PhotoTestTool2.Serialization
{
    /// <summary>
    /// Resolves the types of a serialized object graph that the data contract serializer does not know
    /// beforehand (the many method, layer and ratio classes behind base-typed members): such a type is
    /// written under its full name, with its assembly's name as namespace, and found again by them.
    /// </summary>
    public class CustomSerializationTypeResolver : DataContractResolver
    {
        /// <summary>
        /// Types the serializer already knows keep its own names. Only the others get the full name
        /// and assembly name pair.
        /// </summary>
        public override bool TryResolveType(Type type, Type declaredType, DataContractResolver knownTypeResolver,
            out XmlDictionaryString typeName, out XmlDictionaryString typeNamespace)
        {
            if (knownTypeResolver.TryResolveType(type, declaredType, null, out typeName, out typeNamespace))
            {
                return true;
            }

            // For example, type A.B.C in assembly Lib is written with name "A.B.C" and namespace
            // "Lib".
            var dictionary = new XmlDictionary();
            typeName = dictionary.Add(type.FullName);
            typeNamespace = dictionary.Add(type.Assembly.GetName().Name);
            return true;
        }

        public override Type ResolveName(string typeName, string typeNamespace, Type declaredType,
            DataContractResolver knownTypeResolver)
        {
            var knownType = knownTypeResolver.ResolveName(typeName, typeNamespace, declaredType, null);
            if (knownType != null)
            {
                return knownType;
            }

            // This builds an assembly-qualified name such as "A.B.C, Lib". A found type is used
            // only when it fits the declared member type; a null declared type rejects it.
            var type = Type.GetType(typeName + ", " + typeNamespace);
            return type != null && declaredType != null && declaredType.IsAssignableFrom(type) ? type : null;
        }
    }
}
