// Stands in for Photoshop's type library (COM, namespace Photoshop): the Action Manager objects
// (ActionDescriptor, ActionList, ActionReference). Only the members the project calls; Photoshop.Impl's
// JSActionDescriptor, JSActionList and JSActionReference implement them.
namespace Photoshop
{
    public interface _ActionDescriptor
    {
        Application Application { get; }
        int Count { get; }
        void Clear();
        bool HasKey(int Key);
        int GetKey(int Index);
        PsDescValueType GetType(int Key);
        bool GetBoolean(int Key);
        int GetInteger(int Key);
        double GetDouble(int Key);
        string GetString(int Key);
        int GetEnumerationType(int Key);
        int GetEnumerationValue(int Key);
        int GetObjectType(int Key);
        ActionDescriptor GetObjectValue(int Key);
        ActionList GetList(int Key);
        int GetUnitDoubleType(int Key);
        double GetUnitDoubleValue(int Key);
        void PutBoolean(int Key, bool Value);
        void PutClass(int Key, int Value);
        void PutDouble(int Key, double Value);
        void PutEnumerated(int Key, int EnumType, int Value);
        void PutInteger(int Key, int Value);
        void PutList(int Key, ActionList Value);
        void PutObject(int Key, int ClassID, ActionDescriptor Value);
        void PutPath(int Key, string Value);
        void PutReference(int Key, ActionReference Value);
        void PutString(int Key, string Value);
        void PutUnitDouble(int Key, int UnitID, double Value);
    }

    public interface ActionDescriptor : _ActionDescriptor
    {
    }

    public interface _ActionList
    {
        Application Application { get; }
        int Count { get; }
        void Clear();
        PsDescValueType GetType(int Index);
        bool GetBoolean(int Index);
        int GetInteger(int Index);
        double GetDouble(int Index);
        string GetString(int Index);
        int GetEnumerationType(int Index);
        int GetEnumerationValue(int Index);
        int GetObjectType(int Index);
        ActionDescriptor GetObjectValue(int Index);
        ActionList GetList(int Index);
        int GetUnitDoubleType(int Index);
        double GetUnitDoubleValue(int Index);
        void PutBoolean(bool Value);
        void PutClass(int Value);
        void PutDouble(double Value);
        void PutEnumerated(int EnumType, int Value);
        void PutInteger(int Value);
        void PutList(ActionList Value);
        void PutObject(int ClassID, ActionDescriptor Value);
        void PutPath(string Value);
        void PutReference(ActionReference Value);
        void PutString(string Value);
        void PutUnitDouble(int UnitID, double Value);
    }

    public interface ActionList : _ActionList
    {
    }

    /// <summary>
    /// Only the Put members of ActionReference are declared here, unlike Photoshop's type library,
    /// whose ActionReference also reads a reference back through getters such as GetForm,
    /// GetDesiredClass and GetContainer.
    /// </summary>
    public interface _ActionReference
    {
        void PutClass(int DesiredClass);
        void PutEnumerated(int DesiredClass, int EnumType, int Value);
        void PutIdentifier(int DesiredClass, int Value);
        void PutIndex(int DesiredClass, int Value);
        void PutName(int DesiredClass, string Value);
        void PutProperty(int DesiredClass, int Value);
    }

    public interface ActionReference : _ActionReference
    {
    }
}
